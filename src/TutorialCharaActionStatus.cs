// States of the controls tutorial flow (it runs on its create switch alone).
public enum TutorialCharaActionStatus
{
}
