/// <summary>
/// Names two mouse states a value can hold: NONE and free.
/// </summary>
public enum MouseState{NONE, free};
