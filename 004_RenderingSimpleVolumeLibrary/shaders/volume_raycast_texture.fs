#include shaders/volume_raycast_common.fs
// Volume ray casting, texture mapping: each front-face fragment of the box casts a ray through
// the part of the volume between bound_start and bound_end and blends, front to back, the colours
// of the values that pass the threshold. A value's opacity over one voxel's length is the value
// itself when val_opacity is 1, a fiftieth of it when val_opacity is 0. What the ray leaves
// uncovered shows empty_color.

uniform float val_opacity;      // 0..1

void main()
{
    vec3 start, dir;
    float tmin, tmax;
    ray_span(start, dir, tmin, tmax);

    vec3 spacing = box_size / max(vec3(textureSize(volume_texunit, 0)) - 1.0, vec3(1.0));
    float voxel = min(spacing.x, min(spacing.y, spacing.z));
    vec3 color = vec3(0.0);
    float alpha = 0.0;
    int steps = tmax < tmin ? 0 : int((tmax - tmin) / sample_step) + 1;
    for (int i = 0; i < steps && i < 16384 && alpha < 0.99; i++)
    {
        float v = sample_value(start + (tmin + float(i) * sample_step) * dir);
        if (v < val_threshold) continue;
        float a = 1.0 - pow(1.0 - mix(v * 0.02, v, val_opacity), sample_step / voxel);
        color += (1.0 - alpha) * a * texture(trfunc_texunit, v).rgb;
        alpha += (1.0 - alpha) * a;
    }

    vec3 empty = vec3(empty_color.y, empty_color.z, empty_color.w);
    gl_FragColor = vec4(color + (1.0 - alpha) * empty, 1.0);
}
