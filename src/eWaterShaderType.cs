/*
 * Lists four water shader choices; None is the enum's default value.
 */
using UnityEngine;
public enum eWaterShaderType
{
	None,
	WaterDiffuse,
	WaterHeightmap,
	WaterSimple
}
