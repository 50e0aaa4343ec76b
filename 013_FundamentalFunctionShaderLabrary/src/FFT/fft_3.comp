// One radix-2 butterfly pass (u_pass = 2 .. log2(LENGTH)), in place.
// Blocks of 2^u_pass samples; each invocation joins sample k of the block's first half with
// sample k of its second half, weighted by exp(u_direction * 2 pi i k / 2^u_pass).
// u_direction is -1 for the forward and +1 for the inverse transform; the last inverse pass
// divides by LENGTH, so that an inverse after a forward gives the signal back.

layout(std430, binding = 0) buffer Data
{
    vec2 data[];
};

uniform float u_direction;
uniform int u_pass;

const float PI = 3.14159265358979;

void main()
{
    int k = int(gl_GlobalInvocationID.x);
    int halfSize = 1 << (u_pass - 1);
    int pos = k % halfSize;

    int i0 = int(gl_GlobalInvocationID.y) * LENGTH + (k / halfSize) * 2 * halfSize + pos;
    int i1 = i0 + halfSize;

    float angle = u_direction * PI * float(pos) / float(halfSize);
    vec2 w = vec2(cos(angle), sin(angle));

    vec2 a = data[i0];
    vec2 b = data[i1];
    vec2 t = vec2(w.x * b.x - w.y * b.y, w.x * b.y + w.y * b.x);

    float norm = (u_direction > 0.0 && 2 * halfSize == LENGTH) ? 1.0 / float(LENGTH) : 1.0;

    data[i0] = (a + t) * norm;
    data[i1] = (a - t) * norm;
}
