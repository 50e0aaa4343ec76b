#version 130
// Volume ray casting, maximum intensity projection: each front-face fragment of the box casts a
// ray through the part of the volume between bound_start and bound_end and shows the largest
// value met that passes the threshold, through the colour table; a ray that meets none shows
// empty_color.

uniform vec3 eye_position;
uniform int is_ortho;
uniform vec3 ray_direction;
uniform vec4 empty_color;       // alpha, red, green, blue
uniform float sample_step;      // world units
uniform float gain;
uniform float val_threshold;    // 0..1
uniform int threshold_down;     // 1: values above the threshold are left out instead of below
uniform vec3 box_size;
uniform vec3 bound_start;       // object coordinates, 0..box_size
uniform vec3 bound_end;
uniform sampler3D volume_texunit;
uniform sampler1D trfunc_texunit;

in vec3 world_position;
in vec3 tex_position;

// The voxel value is 16 bits, high byte in green and low byte in blue; the first and last voxel
// centres lie on the box faces.
float sample_value(vec3 p)
{
    vec3 dim = vec3(textureSize(volume_texunit, 0));
    vec4 t = texture(volume_texunit, ((p / box_size) * (dim - 1.0) + 0.5) / dim);
    return min((t.g * 65280.0 + t.b * 255.0) / 65535.0 * gain, 1.0);
}

void main()
{
    vec3 start = tex_position * box_size;
    vec3 dir = normalize(is_ortho == 1 ? ray_direction : world_position - eye_position);
    vec3 safe = vec3(abs(dir.x) < 1e-6 ? 1e-6 : dir.x, abs(dir.y) < 1e-6 ? 1e-6 : dir.y, abs(dir.z) < 1e-6 ? 1e-6 : dir.z);
    vec3 t0 = (max(bound_start, vec3(0.0)) - start) / safe;
    vec3 t1 = (min(bound_end, box_size) - start) / safe;
    vec3 tn = min(t0, t1);
    vec3 tf = max(t0, t1);
    float tmin = max(max(tn.x, tn.y), max(tn.z, 0.0));
    float tmax = min(min(tf.x, tf.y), tf.z);

    float best = -1.0;
    int steps = tmax < tmin ? 0 : int((tmax - tmin) / sample_step) + 1;
    for (int i = 0; i < steps && i < 16384; i++)
    {
        float v = sample_value(start + (tmin + float(i) * sample_step) * dir);
        bool pass = threshold_down == 1 ? v <= val_threshold : v >= val_threshold;
        if (pass && v > best) best = v;
    }

    if (best < 0.0)
        gl_FragColor = vec4(empty_color.y, empty_color.z, empty_color.w, empty_color.x);
    else
        gl_FragColor = vec4(texture(trfunc_texunit, best).rgb, 1.0);
}
