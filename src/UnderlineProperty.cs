/*
 * Plain data holder with color, position, width, height and _privot values.
 */
using UnityEngine;

internal class UnderlineProperty
{
    public Color _color;
    public Vector3 _position;
    public float _width;
    public float _height;
    public Vector2 _privot;
}
