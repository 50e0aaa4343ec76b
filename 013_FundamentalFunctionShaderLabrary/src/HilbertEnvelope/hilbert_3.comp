// Joins each input signal (real part) with its Hilbert transform from the work buffer
// (imaginary part) into the analytic signal, over the first SIGNAL_LENGTH samples.
// Output: (re, im) interleaved, 2 floats per sample; with ABS, the envelope |re + i im|,
// one float per sample.
// One invocation per sample: x along the samples, y across the signals.

layout(std430, binding = 0) buffer InputData
{
    float inputData[];
};

layout(std430, binding = 1) buffer WorkData
{
    vec2 workData[];
};

layout(std430, binding = 2) buffer OutputData
{
    float outputData[];
};

void main()
{
    int j = int(gl_GlobalInvocationID.x);
    int i = int(gl_GlobalInvocationID.y);
    int index = i * SIGNAL_LENGTH + j;

    float re = inputData[index];
    float im = workData[i * SIGNAL_LENGTH_EXT + j].x;

#ifdef ABS
    outputData[index] = sqrt(re * re + im * im);
#else
    outputData[2 * index] = re;
    outputData[2 * index + 1] = im;
#endif
}
