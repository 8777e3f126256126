/// <summary>
/// Spell kinds, numbered from 0 in declared order by default.
/// </summary>
public enum spellType{light, love, kill, alchemy, teleport};
