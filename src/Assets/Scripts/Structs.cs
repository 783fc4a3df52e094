using UnityEngine;

/// <summary>
/// Keeps a cube and its properties script together, so no GetComponent lookup is needed.
/// </summary>
public struct CubeStruct
{
	public int NumCube;
	public GameObject Cube;
	public bool Available;
	public CubePropertiesScript CbPropScript;
}

/// <summary>
/// Being a struct, unset Has flags default to false and BestTime to 0.
/// </summary>
public struct LevelSpecification
{
	public string Name;
	public int NbCubes;
	// facultative
	public bool HasBouncy;
	public bool HasMirror;
	public bool HasSticky;
	public float BestTime;
}

public struct RobotInfos
{
	public Quaternion Rotation;
	public bool Activated;
}

/// <summary>
/// Values count up from 0, so Cube is the default. Reordering changes their integer values.
/// </summary>
public enum TextureAllowedProps
{
	Cube,          // default texture - special advertisings
	BounceOk,      // bouncy item area
	BounceKo,      // less bouncy area
	MirrorOk,      // mirror item area
	MirrorKo,      // area where the cube release the active item
	StickyOk,      // attach cube to wall area
	StickyKo,      // forbidden area to make child cube
	Icon,		   // as a paintopot icon - x possibilities of different colors
}
