// States of the map screen's common part (it runs no states of its own).
public enum GUIMapCommonStatus
{
}
