/// <summary>
/// Handles the shop's back button, both on screen and through the device back key. On a completed
/// open it registers with UICamera so the hardware key reaches OnClickPhysicalBackButton, and on a
/// completed close it unregisters. Pressing back records Back in dataBtn, disables the collider and
/// locks input under this type's full name; Close releases that same lock.
/// </summary>
public class iBackBtnWindow : ShopCmnBtnWindow, IControlPhysicalButton, IPhysicalBackButton 
{
    public iBackBtnWindow()
        : base()
    {
    }

    public override bool Open(int move_no = 0)
    {
        bool ret = base.Open(move_no);

        EnableObjectCollider(this.gameObject, true);
        // Registration waits until opening has completed.
        if (ret == true)
        {
            // 他の子コンテナにStartが呼ばれた後にBackボタンのプッシュを行うため、ここでよぶ。
            this.InitPhysicalButtonManager();
        }
        return ret;
    }

    
    /// <summary>
    /// 画面の表示を終了する
    /// </summary>
    /// <param name="move_no"></param>
    /// <returns>終了しわれたら true 、終了中であれば false 、既に表示していれば null</returns>
    public override bool Close(int move_no = 0)
    {
        bool ret = base.Close(move_no);

        EnableObjectCollider(this.gameObject, false);
        // Only a completed close unregisters and unlocks; the collider is turned off at once in
        // every case.
        if (ret == true)
        {
            // 已然として有効であれば解除する。
            this.TermPhysicalButtonManager();
            UICamera.UnlockInput(this.GetType().FullName);
        }
        return ret;
    }

    public  void    PressBackBtn()
    {
        this.dataBtn = nameShop.ePressCmnBtn.Back;
		EnableObjectCollider(this.gameObject, false);
        UICamera.LockInput(this.GetType().FullName);
    }

    public  void    OnClickPhysicalBackButton()
    {
        UIDebug.Log("Press Physical BackButton.");
        PressBackBtn();
    }

    public  bool    CanOpenQuitDialog()
    {
        return false;
    }

    private void    InitPhysicalButtonManager()
    {
        UICamera.PushInterface(this);
    }

    private void    TermPhysicalButtonManager()
    {
        UICamera.PopInterface(this);
    }
}
