// Multiplies every sample of every signal by u_scale, in place.
// One invocation per sample: x along the samples, y across the signals.

layout(std430, binding = 0) buffer Data
{
    float data[];
};

uniform float u_scale;

void main()
{
    int index = int(gl_GlobalInvocationID.y) * SIGNAL_LENGTH + int(gl_GlobalInvocationID.x);

    data[index] *= u_scale;
}
