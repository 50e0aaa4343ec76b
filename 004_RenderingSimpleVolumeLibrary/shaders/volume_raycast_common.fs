#version 130
// Shared by the raycast fragment shaders, which take it in with #include: the uniforms both read,
// the voxel value and the span of a fragment's ray inside the bounds.

uniform vec3 eye_position;
uniform int is_ortho;
uniform vec3 ray_direction;
uniform vec4 empty_color;       // alpha, red, green, blue
uniform float sample_step;      // world units
uniform float gain;
uniform float tgc;              // dB per mm of depth (y, from the first sample)
uniform float val_threshold;    // 0..1
uniform vec3 box_size;
uniform vec3 bound_start;       // object coordinates, 0..box_size
uniform vec3 bound_end;
uniform sampler3D volume_texunit;
uniform sampler1D trfunc_texunit;

in vec3 world_position;
in vec3 tex_position;

// The voxel value is 16 bits, high byte in green and low byte in blue; the first and last voxel
// centres lie on the box faces. It is multiplied by the gain and by the TGC's 10^(tgc·y/20), y
// being the depth.
float sample_value(vec3 p)
{
    vec3 dim = vec3(textureSize(volume_texunit, 0));
    vec4 t = texture(volume_texunit, ((p / box_size) * (dim - 1.0) + 0.5) / dim);
    return min((t.g * 65280.0 + t.b * 255.0) / 65535.0 * gain * pow(10.0, tgc * p.y / 20.0), 1.0);
}

// The fragment's ray: its start on the box, its direction, and the part [tmin, tmax] of it that
// lies between bound_start and bound_end.
void ray_span(out vec3 start, out vec3 dir, out float tmin, out float tmax)
{
    start = tex_position * box_size;
    dir = normalize(is_ortho == 1 ? ray_direction : world_position - eye_position);
    vec3 safe = vec3(abs(dir.x) < 1e-6 ? 1e-6 : dir.x, abs(dir.y) < 1e-6 ? 1e-6 : dir.y, abs(dir.z) < 1e-6 ? 1e-6 : dir.z);
    vec3 t0 = (max(bound_start, vec3(0.0)) - start) / safe;
    vec3 t1 = (min(bound_end, box_size) - start) / safe;
    vec3 tn = min(t0, t1);
    vec3 tf = max(t0, t1);
    tmin = max(max(tn.x, tn.y), max(tn.z, 0.0));
    tmax = min(min(tf.x, tf.y), tf.z);
}
