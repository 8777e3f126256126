/// <summary>
/// Kinds of item; the value of consumable is 2 because RadialGUI's "I2" asks for food by number.
/// </summary>
public enum itemType{normal, torch, consumable, poison};
