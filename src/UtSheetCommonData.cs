/*
 * Holds 16-bit point and rectangle value types; a rectangle's width and height are -1 unless
 * given.
 */
using System;
using UnityEngine;

public struct POINTS16
{
	public POINTS16(Int16 _x, Int16 _y)
	{
		x = _x;
		y = _y;
	}
    public Int16 x;
    public Int16 y;
}

public struct RECTS16
{
	public RECTS16(POINTS16 _pt, Int16 _w = -1, Int16 _h = -1)
	{
		x = _pt.x;
		y = _pt.y;
		w = _w;
		h = _h;
	}
	public RECTS16(Int16 _x, Int16 _y, Int16 _w = -1, Int16 _h = -1)
    {
        x = _x;
        y = _y;
        w = _w;
        h = _h;
    }
    public Int16 x;
    public Int16 y;
    public Int16 w;
    public Int16 h;

	public void ConvTopLeftToCenter()
	{
		// Integer division truncates: w 5 and h -1 add 2 and 0.
		x += (Int16)(w / 2);
		y += (Int16)(h / 2);
	}
}
