// Normalization, pass 2: one invocation per sample (x) of each signal (y).
// Divides every sample by its signal's standard deviation from pass 1; a signal whose value is
// zero (masked out, or silent) becomes all zeros.

layout(std430, binding = 0) readonly buffer StdBuffer { float stdValues[]; };
layout(std430, binding = 1) buffer DataBuffer { float data[]; };

void main()
{
    uint n = gl_GlobalInvocationID.x;
    uint signal = gl_GlobalInvocationID.y;
    uint index = signal * SIGNAL_LENGTH + n;

    float s = stdValues[1 + signal];
    data[index] = s > 0.0 ? data[index] / s : 0.0;
}
