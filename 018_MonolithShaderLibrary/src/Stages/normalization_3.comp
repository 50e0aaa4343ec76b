// Normalization, pass 3: a single invocation sums the per-signal standard deviations into
// stdValues[0]; the stage divides the sum by the count of valid signals.

layout(std430, binding = 0) buffer StdBuffer { float stdValues[]; };

void main()
{
    float total = 0.0;
    for (int i = 1; i <= SIGNAL_COUNT; i++)
    {
        total += stdValues[i];
    }
    stdValues[0] = total;
}
