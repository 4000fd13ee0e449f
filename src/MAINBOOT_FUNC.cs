// A function a boot task runs when it starts.
public delegate void MAINBOOT_FUNC(MAINBOOT_FUNCARG arg);
