// Gauss filter, pass 3: one invocation per sample (x) of each signal (y).
// Writes the filtered signal, divided by its standard deviation, back over the input; a signal
// whose deviation is zero (masked out, or silent) becomes all zeros.

layout(std430, binding = 0) readonly buffer TmpBuffer { float filtered[]; };
layout(std430, binding = 1) readonly buffer StdBuffer { float stdValues[]; };
layout(std430, binding = 2) writeonly buffer OutputBuffer { float data[]; };

void main()
{
    uint n = gl_GlobalInvocationID.x;
    uint signal = gl_GlobalInvocationID.y;
    uint index = signal * SIGNAL_LENGTH + n;

    float s = stdValues[signal];
    data[index] = s > 0.0 ? filtered[index] / s : 0.0;
}
