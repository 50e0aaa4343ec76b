// Turns the spectrum into the spectrum of the Hilbert transform: multiplies the positive
// frequencies by -i, the negative ones by +i, and clears the zero and the Nyquist bins.
// One invocation per frequency bin: x along the bins, y across the signals.

layout(std430, binding = 0) buffer WorkData
{
    vec2 workData[];
};

void main()
{
    int k = int(gl_GlobalInvocationID.x);
    int index = int(gl_GlobalInvocationID.y) * SIGNAL_LENGTH_EXT + k;

    vec2 c = workData[index];

    if (k == 0 || 2 * k == SIGNAL_LENGTH_EXT)
    {
        c = vec2(0.0);
    }
    else if (2 * k < SIGNAL_LENGTH_EXT)
    {
        c = vec2(c.y, -c.x);
    }
    else
    {
        c = vec2(-c.y, c.x);
    }

    workData[index] = c;
}
