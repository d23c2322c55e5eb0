// Stand-ins for plug-ins.
