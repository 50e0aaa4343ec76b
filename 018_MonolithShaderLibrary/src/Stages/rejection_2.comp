// Regular interference, pass 2: one invocation per sample (x) of each signal (y).
// Subtracts the shared part found by pass 1 from every signal.

layout(std430, binding = 0) readonly buffer SumBuffer { float sums[]; };
layout(std430, binding = 1) buffer DataBuffer { float data[]; };

void main()
{
    uint n = gl_GlobalInvocationID.x;
    uint signal = gl_GlobalInvocationID.y;

    data[signal * SIGNAL_LENGTH + n] -= sums[n];
}
