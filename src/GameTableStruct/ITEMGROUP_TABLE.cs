/*
 * Serializable item group row: an id and name followed by ten numbered slots. Each slot pairs a
 * uint item field with a byte count of the same number, so a count is 0 to 255. The slots are
 * separate fields rather than an array, so code that reads them must name each one.
 */
using UnityEngine;
using System;

namespace GameTableStruct
{
    [System.Serializable]
    public class ITEMGROUP_TABLE
    {
	    public uint dwID;
	    public string szName;
	    public uint dGroupItem01;
	    public byte bGroupItemCount01;
	    public uint dGroupItem02;
	    public byte bGroupItemCount02;
	    public uint dGroupItem03;
	    public byte bGroupItemCount03;
	    public uint dGroupItem04;
	    public byte bGroupItemCount04;
	    public uint dGroupItem05;
	    public byte bGroupItemCount05;
	    public uint dGroupItem06;
	    public byte bGroupItemCount06;
	    public uint dGroupItem07;
	    public byte bGroupItemCount07;
	    public uint dGroupItem08;
	    public byte bGroupItemCount08;
	    public uint dGroupItem09;
	    public byte bGroupItemCount09;
	    public uint dGroupItem10;
	    public byte bGroupItemCount10;
	    public ITEMGROUP_TABLE() 
	    {
	    }
    }

}
