// Regular interference, pass 1: one invocation per sample position.
// For the first u_range samples, the mean over the valid signals (DATA_COUNT of them) of that
// sample: the part every signal shares. Later samples get zero, so pass 2 leaves them as they are.

uniform int u_range;

layout(std430, binding = 0) readonly buffer DataBuffer { float data[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) writeonly buffer SumBuffer { float sums[]; };

void main()
{
    int n = int(gl_GlobalInvocationID.x);

    float total = 0.0;
    if (n < u_range)
    {
        for (int signal = 0; signal < SIGNAL_COUNT; signal++)
        {
            if (map[signal] != 0)
            {
                total += data[signal * SIGNAL_LENGTH + n];
            }
        }
        total /= float(DATA_COUNT);
    }

    sums[n] = total;
}
