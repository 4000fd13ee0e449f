/// <summary>
/// Tracks at most one running casino mini-game in static state. InitCasinoGame asserts that no game
/// is running, stores the game kind and info, clears Close and enters the Game step. CasinoGameLoop
/// is then called repeatedly. While in Game, setting Close starts a fade-out on the main scene and
/// moves to FadeOut. When the fade check passes, ExitCasinoGame restores the casino camera and sets
/// the kind back to NONE. The scene fade is stepped on every call while a game runs. The loop
/// returns the current kind, so NONE tells the caller that the game is over. ExitCasinoGame returns
/// false in every case.
/// </summary>
public static class casino
{
    public enum CSL
    {
        NONE,
        SLOT,
        ROULETTE,
        BINGO,
    }

    private enum STEP
    {
        None,
        Game,
        FadeOut,
    }

    public static CSL CasinoGame;
    public static CasinoGameInfo cinfo;

    public static bool Close;

    private static casino.STEP step;

    public const int CASINO_FANFARE_SMALL = 1;
    public const int CASINO_FANFARE_MIDDLE = 500;
    public const int CASINO_FANFARE_BIG = 10000;

    public static bool IsRunCasinoGame()
    {
        return CSL.NONE != CasinoGame;
    }
    public static bool InitCasinoGame(CSL casino, CasinoGameInfo info )
    {
        Debug.AssertMsg(!IsRunCasinoGame(), "Run Casino Exist********\n");

        cinfo = info;
        Close = false;

        CasinoGame = casino;
        switch (CasinoGame)
        {
        case CSL.SLOT:
            break;

        case CSL.ROULETTE:
            break;

        case CSL.BINGO:
            break;
        }

        step = STEP.Game;

        return true;
    }
    public static CSL CasinoGameLoop()
    {
        if (!IsRunCasinoGame())
            return CasinoGame;

        dqCScene scene = mloop.GetMainScene();

        switch (step)
        {
        case STEP.Game:
            if (Close)
            {
                scene.FadeOut(
                    10,
                    0.0f,
                    0.0f,
                    0.0f,
                    true
                );
                step = STEP.FadeOut;
            }

            break;

        case STEP.FadeOut:
            if (scene.FadeCheck())
            {
                ExitCasinoGame();
            }
            break;
        }

        scene.FadeStep();

        return CasinoGame;
    }
    public static bool ExitCasinoGame()
    {
        if (!IsRunCasinoGame())
            return false;

        switch (CasinoGame)
        {
        case CSL.SLOT:
            break;

        case CSL.ROULETTE:
            break;

        case CSL.BINGO:
            break;
        }

        App.cameraManager.RestoreCasinoCamera();
        App.LoadGUIScene(App.GUIScene.Field);
        CasinoGame = CSL.NONE;

        return false;
    }
}
