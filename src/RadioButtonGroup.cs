/*
 * Keeps a static map from group number to its buttons. Buttons join with Add, and TurnOffOthers
 * sets Value to false on every other button of the same group. Group 0 is never registered, so
 * buttons in it act on their own. The map lasts until DestroyRadioButtonGroup or RemoveAllGroup
 * removes entries.
 */
using System.Collections.Generic;

// The radio button groups: turning one button of a group on turns the others off.
public static class RadioButtonGroup
{
	private static Dictionary<int, List<UIRadioButton>> groups = new Dictionary<int, List<UIRadioButton>>();

	public static void Add(UIRadioButton button)
	{
		if (button.radioGroup == 0) {
			return;
		}
		List<UIRadioButton> list;
		if (!groups.TryGetValue(button.radioGroup, out list)) {
			list = new List<UIRadioButton>();
			groups.Add(button.radioGroup, list);
		}
		// A button already in its group is not added again.
		if (!list.Contains(button)) {
			list.Add(button);
		}
	}

	public static void Remove(UIRadioButton button)
	{
		List<UIRadioButton> list;
		if (groups.TryGetValue(button.radioGroup, out list)) {
			list.Remove(button);
		}
	}

	public static void TurnOffOthers(UIRadioButton button)
	{
		List<UIRadioButton> list;
		if (!groups.TryGetValue(button.radioGroup, out list)) {
			return;
		}
		// Loops over a copy, so changes made to the group while buttons are turned off do not
		// disturb the loop; null entries are skipped.
		foreach (UIRadioButton other in list.ToArray()) {
			if (other != button && other != null) {
				other.Value = false;
			}
		}
	}

	public static void DestroyRadioButtonGroup(int group)
	{
		groups.Remove(group);
	}

	public static void RemoveAllGroup()
	{
		groups.Clear();
	}
}
