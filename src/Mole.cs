/*
 * Serializable record of one mole placed on a doll: its type, position, scale, transparency, dark
 * flag and dark transparency, and rotation. Each value sits in a public field, which Unity's
 * serializer stores. A property with the same name minus the underscore reads and writes that
 * field.
 */
using UnityEngine;

[System.Serializable]
public class Mole
{
    public enum MoleType
    {
        Light,
        Medium,
        Dark
    }

    public MoleType _type;
    public float _positionX;
    public float _positionY;
    public float _scaleX;
    public float _scaleY;
    public float _transparency;
    public float _moleDarkTransparency;
    public bool _moleDark;
    public float _rotation;

    /// <summary>
    /// Stores all nine arguments unchanged. Callers must keep the order transparency, dark
    /// transparency, dark flag, rotation, because the types alone do not catch swaps among the
    /// floats.
    /// </summary>
    public Mole(MoleType pType, float pPositionX, float pPositionY, float pScaleX, float pScaleY, float pTransparency, float pMoleDarkTransparency, bool pMoleDark, float pRotation)
    {
        Type = pType;
        _positionX = pPositionX;
        _positionY = pPositionY;
        ScaleX = pScaleX;
        ScaleY = pScaleY;
        _transparency = pTransparency;
        _moleDarkTransparency = pMoleDarkTransparency;
        _moleDark = pMoleDark;
        _rotation = pRotation;
    }

    public float PositionX { get { return _positionX; } set { _positionX = value; } }
    public float PositionY { get { return _positionY; } set { _positionY = value; } }
    public float Transparency { get { return _transparency; } set { _transparency = value; } }
    public float Rotation { get { return _rotation; } set { _rotation = value; } }
    public MoleType Type { get { return _type; } set { _type = value; } }
    public float ScaleX { get { return _scaleX; } set { _scaleX = value; } }
    public float ScaleY { get { return _scaleY; } set { _scaleY = value; } }
    public float MoleDarkTransparency { get { return _moleDarkTransparency; } set { _moleDarkTransparency = value; } }
    public bool MoleDark { get { return _moleDark; } set { _moleDark = value; } }
}
