// Bit-reversal reordering, in place: the first step of the radix-2 FFT.
// Buffer: count signals of LENGTH complex samples, (re, im) interleaved.
// One invocation per sample: x along the samples, y across the signals; each pair of
// samples is swapped by the lower of its two indices only.

layout(std430, binding = 0) buffer Data
{
    vec2 data[];
};

void main()
{
    int i = int(gl_GlobalInvocationID.x);
    int offset = int(gl_GlobalInvocationID.y) * LENGTH;

    // The index read backwards over its LEADING_BITS low bits.
    int j = int(bitfieldReverse(uint(i)) >> uint(32 - LEADING_BITS));

    if (i < j)
    {
        vec2 a = data[offset + i];
        data[offset + i] = data[offset + j];
        data[offset + j] = a;
    }
}
