/// <summary>
/// Holds an id field set to -1, and its finalizer calls Release.
/// </summary>
public class CCriticalSection
{
    protected int m_SemaID = -1;

    public CCriticalSection()
    {
    }

    public void Create()
    {
    }

    public void Release()
    {
    }

    public void Enter()
    {
    }

    public void Leave()
    {
    }

    ~CCriticalSection()
    {
        Release();
    }
}
