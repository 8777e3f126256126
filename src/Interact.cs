/// <summary>
/// The actions a radial menu offers; the value indexes RadialGUI.icons.
/// </summary>
public enum Interact{Walk, Take, Give, Poison, Eat, TalkTo, Cast, Trade, LookAt, Attack};
