#include shaders/volume_raycast_common.fs
// Volume ray casting, maximum intensity projection: each front-face fragment of the box casts a
// ray through the part of the volume between bound_start and bound_end and shows the largest
// value met that passes the threshold, through the colour table; a ray that meets none shows
// empty_color.

uniform int threshold_down;     // 1: values above the threshold are left out instead of below

void main()
{
    vec3 start, dir;
    float tmin, tmax;
    ray_span(start, dir, tmin, tmax);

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
