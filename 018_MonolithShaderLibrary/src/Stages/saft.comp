// SAFT reconstruction: one invocation per voxel, x and y across the groups, z = the group's z.
// A voxel stands at (ix, iy, iz) * u_recStep, a probe at (jx * u_signalStepX, jy * u_signalStepY, 0)
// (mm). The echo path is twice the distance; its sample is path * u_frequency / u_speed: the
// speed in mm/us over the ADC frequency in MHz is the path per sample in mm. The voxel's value is
// the modulus of the sum of the complex signals (real, imaginary pairs, interpolated between
// samples) of the valid probes that see it within the angle whose cosine is COS_DIR.
// Written at (iy * NX + ix) * NZ + iz.

uniform float u_recStep;
uniform float u_signalStepX;
uniform float u_signalStepY;
uniform float u_speed;
uniform float u_frequency;
// Set to 0 by the stage; nothing here depends on it.
uniform int u_dummy;

layout(std430, binding = 0) readonly buffer ComplexBuffer { float signals[]; };
layout(std430, binding = 1) readonly buffer MapBuffer { int map[]; };
layout(std430, binding = 2) writeonly buffer OutputBuffer { float volume[]; };

void main()
{
    int ix = int(gl_GlobalInvocationID.x);
    int iy = int(gl_GlobalInvocationID.y);
    int iz = int(gl_GlobalInvocationID.z);

    float x = float(ix) * u_recStep;
    float y = float(iy) * u_recStep;
    float z = float(iz) * u_recStep;

    float samplesPerMm = u_frequency / u_speed;

    vec2 acc = vec2(0.0);
    for (int jy = 0; jy < SIGNAL_COUNT_Y; jy++)
    {
        for (int jx = 0; jx < SIGNAL_COUNT_X; jx++)
        {
            int signal = jy * SIGNAL_COUNT_X + jx;
            if (map[signal] == 0)
            {
                continue;
            }

            float dx = x - float(jx) * u_signalStepX;
            float dy = y - float(jy) * u_signalStepY;
            float r = sqrt(dx * dx + dy * dy + z * z);

            // outside the probe's directivity
            if (z < COS_DIR * r)
            {
                continue;
            }

            float t = 2.0 * r * samplesPerMm;
            int i0 = int(floor(t));
            if (i0 + 1 >= SIGNAL_LENGTH)
            {
                continue;
            }
            float f = t - float(i0);

            int base = 2 * (signal * SIGNAL_LENGTH + i0);
            vec2 a = vec2(signals[base], signals[base + 1]);
            vec2 b = vec2(signals[base + 2], signals[base + 3]);
            acc += mix(a, b, f);
        }
    }

    volume[(iy * NX + ix) * NZ + iz] = length(acc);
}
