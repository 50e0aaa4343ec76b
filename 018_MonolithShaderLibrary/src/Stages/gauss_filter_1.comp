// Gauss filter, pass 1: one invocation per sample (x) of each signal (y).
// Filters the signal with the FILTER_LENGTH taps into tmp. The stage reverses the taps because
// the sum here runs forward along the signal: tap k weighs sample n + k - FILTER_SHIFT.
// Samples outside the signal count as zero; a signal masked out in the map gives zeros.

layout(std430, binding = 0) readonly buffer InputBuffer { float data[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) readonly buffer FilterBuffer { float taps[]; };
layout(std430, binding = 3) writeonly buffer TmpBuffer { float filtered[]; };

void main()
{
    int n = int(gl_GlobalInvocationID.x);
    int signal = int(gl_GlobalInvocationID.y);
    int offset = signal * SIGNAL_LENGTH;

    float acc = 0.0;
    if (map[signal] != 0)
    {
        for (int k = 0; k < FILTER_LENGTH; k++)
        {
            int m = n + k - FILTER_SHIFT;
            if (m >= 0 && m < SIGNAL_LENGTH)
            {
                acc += taps[k] * data[offset + m];
            }
        }
    }

    filtered[offset + n] = acc;
}
