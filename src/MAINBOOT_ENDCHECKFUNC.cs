// Asks whether what a boot task started has ended (0 : ended).
public delegate int MAINBOOT_ENDCHECKFUNC();
