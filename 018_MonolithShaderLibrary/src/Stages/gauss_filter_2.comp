// Gauss filter, pass 2: one invocation per signal (one group of the signal count).
// Writes the standard deviation of each filtered signal; a signal masked out in the map gets zero.

layout(std430, binding = 0) readonly buffer TmpBuffer { float filtered[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) writeonly buffer StdBuffer { float stdValues[]; };

void main()
{
    uint signal = gl_GlobalInvocationID.x;
    uint offset = signal * SIGNAL_LENGTH;

    if (map[signal] == 0)
    {
        stdValues[signal] = 0.0;
        return;
    }

    float sum = 0.0;
    for (uint i = 0; i < SIGNAL_LENGTH; i++)
    {
        sum += filtered[offset + i];
    }
    float mean = sum / float(SIGNAL_LENGTH);

    float squares = 0.0;
    for (uint i = 0; i < SIGNAL_LENGTH; i++)
    {
        float d = filtered[offset + i] - mean;
        squares += d * d;
    }

    stdValues[signal] = sqrt(squares / float(SIGNAL_LENGTH));
}
