/// <summary>
/// The screen dirtyMenu shows; clear is the game itself, once loading is done, with the sidebar drawn.
/// </summary>
public enum MenuState{menu, loading, credits, victory, clear};
