// States of the basics tutorial flow (it runs on its create switch alone).
public enum TutorialFoundationStatus
{
}
