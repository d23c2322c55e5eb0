// Stand-in for NGUI.
