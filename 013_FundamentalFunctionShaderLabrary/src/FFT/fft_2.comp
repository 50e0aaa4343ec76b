// First radix-2 pass, in place, on bit-reversed data: every twiddle factor is 1.
// One invocation per pair of neighbouring samples: x along the pairs, y across the signals.

layout(std430, binding = 0) buffer Data
{
    vec2 data[];
};

void main()
{
    int i0 = int(gl_GlobalInvocationID.y) * LENGTH + 2 * int(gl_GlobalInvocationID.x);

    vec2 a = data[i0];
    vec2 b = data[i0 + 1];

    data[i0] = a + b;
    data[i0 + 1] = a - b;
}
