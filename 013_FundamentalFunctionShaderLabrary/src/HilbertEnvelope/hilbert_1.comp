// Copies the real input signals into the complex work buffer, padded with zeros from
// SIGNAL_LENGTH to SIGNAL_LENGTH_EXT; the imaginary parts are zero.
// One invocation per padded sample: x along the samples, y across the signals.

layout(std430, binding = 0) buffer InputData
{
    float inputData[];
};

layout(std430, binding = 1) buffer WorkData
{
    vec2 workData[];
};

void main()
{
    int j = int(gl_GlobalInvocationID.x);
    int i = int(gl_GlobalInvocationID.y);

    float value = j < SIGNAL_LENGTH ? inputData[i * SIGNAL_LENGTH + j] : 0.0;

    workData[i * SIGNAL_LENGTH_EXT + j] = vec2(value, 0.0);
}
