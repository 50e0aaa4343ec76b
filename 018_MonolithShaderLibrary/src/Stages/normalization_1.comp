// Normalization, pass 1: one invocation per signal (one group of SIGNAL_COUNT invocations).
// Writes the standard deviation of each signal to stdValues[1 + signal]; a signal masked out in
// the map gets zero, so it drops out of the mean of pass 3 and is zeroed by pass 2.

layout(std430, binding = 0) readonly buffer DataBuffer { float data[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) writeonly buffer StdBuffer { float stdValues[]; };

void main()
{
    uint signal = gl_GlobalInvocationID.x;
    uint offset = signal * SIGNAL_LENGTH;

    if (map[signal] == 0)
    {
        stdValues[1 + signal] = 0.0;
        return;
    }

    float sum = 0.0;
    for (uint i = 0; i < SIGNAL_LENGTH; i++)
    {
        sum += data[offset + i];
    }
    float mean = sum / float(SIGNAL_LENGTH);

    float squares = 0.0;
    for (uint i = 0; i < SIGNAL_LENGTH; i++)
    {
        float d = data[offset + i] - mean;
        squares += d * d;
    }

    stdValues[1 + signal] = sqrt(squares / float(SIGNAL_LENGTH));
}
