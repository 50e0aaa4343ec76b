#version 130
// Volume ray casting, vertex stage: the box is drawn with fixed-function arrays and matrices;
// each corner passes on its world position and its 0..1 texture coordinate.

out vec3 world_position;
out vec3 tex_position;

void main()
{
    world_position = gl_Vertex.xyz;
    tex_position = gl_MultiTexCoord0.xyz;
    gl_Position = gl_ModelViewProjectionMatrix * gl_Vertex;
}
