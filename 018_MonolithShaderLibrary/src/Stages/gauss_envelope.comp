// Gauss envelope: one invocation per sample (x) of each signal (y).
// Convolves the signal with the complex kernel (cos and sin taps, interleaved) and writes the
// complex result, real then imaginary, to output[2 * (signal * SIGNAL_LENGTH + n)]: its modulus
// is the envelope. Tap k weighs sample n - k - FILTER_SHIFT; samples outside the signal count as
// zero; a signal masked out in the map gives zeros.

layout(std430, binding = 0) readonly buffer InputBuffer { float data[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) readonly buffer FilterBuffer { float taps[]; };
layout(std430, binding = 3) writeonly buffer OutputBuffer { float complexData[]; };

void main()
{
    int n = int(gl_GlobalInvocationID.x);
    int signal = int(gl_GlobalInvocationID.y);
    int offset = signal * SIGNAL_LENGTH;

    vec2 acc = vec2(0.0);
    if (map[signal] != 0)
    {
        for (int k = 0; k < FILTER_LENGTH; k++)
        {
            int m = n - k - FILTER_SHIFT;
            if (m >= 0 && m < SIGNAL_LENGTH)
            {
                acc += vec2(taps[2 * k], taps[2 * k + 1]) * data[offset + m];
            }
        }
    }

    complexData[2 * (offset + n)] = acc.x;
    complexData[2 * (offset + n) + 1] = acc.y;
}
