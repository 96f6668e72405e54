/*
 * Extends TR_FXManaged's effect settings with one integer field, CellProp.
 */
using UnityEngine;

public class TR_FOOTFX : TR_FXManaged
{
	public int CellProp;
}
