/*
 * Turns planner output into short English lines for the player. A failed precondition predicate
 * becomes a scolding message. An action, given either as a BolaAction object or as a parenthesised
 * text step, becomes an imperative sentence such as "Take the ...". Both action overloads reduce
 * their input to a string array and pass it to the same per-verb helpers, which check the array
 * length, pick words by position and tidy names through Clean. A static stealing flag links the
 * calls: the pickup paths set it and take reads and clears it, so it must be set before take runs.
 */
using System;
using System.Collections.Generic;

public class ActionTranslator : UnityEngine.MonoBehaviour
{
    private static string principalName;

    private static Dictionary<string, int> o;
    private static Dictionary<string, int> p;

    public ActionTranslator()
    {
    }

    /// <summary>
    /// Each of these characters splits tokens in Translate(string). With RemoveEmptyEntries, runs
    /// of delimiters such as ") (" yield no empty tokens, so token positions count only real words.
    /// </summary>
    static private char[] delimiters = { '(', ' ', ')', '=', '!', '@', '#' };
    /// <summary>
    /// Returned by the helpers when the word count is wrong. Translate(string) compares against it
    /// with Equals and falls back to the raw text, while Translate(BolaAction) returns it
    /// unchanged.
    /// </summary>
    static private string fail = "Translator: Invalid Syntax!";

    /// <summary>
    /// Shared across calls: it is set when a pickup counts as theft and cleared by take as it
    /// builds the sentence, so one mark turns one "Take" into "Steal".
    /// </summary>
    static private bool stealing = false;

	/// <summary>
	/// Checks run in order and the first match wins, so has(goblin, tonic) gets its own message
	/// before the general has(goblin, X) case; anything unmatched falls to the default at the end.
	/// </summary>
	public static string Translate (Bola.Goblin.Predicate predicate)
	{
		if (predicate.name.Equals("has") && predicate.arguments[0].name.Equals("goblin") && predicate.arguments[1].name.Equals("tonic"))
		{
			return "You fool! Bring me the tonic!";
		}
		if (predicate.name.Equals("has") && predicate.arguments[0].name.Equals("goblin"))
		{
			// Substring match, so any second argument whose name merely contains "torch" gets the
			// torch message.
			if (predicate.arguments[1].name.Contains("torch"))
			{
				return "You fool! You need a torch to enter a dark place!";
			}
			return "You fool! You need " + predicate.arguments[1].name + "!"; 
		}
		if (predicate.name.Equals("full"))
		{
			return "You fool! You can only hold five items at once!"; 
		}
		if (predicate.name.Equals("alive") && predicate.arguments[0].name.Equals("goblin"))
		{
			return "You fool! You've been killed!";
		}
		if (predicate.name.Equals("alive") && !predicate.arguments[0].name.Equals("goblin"))
		{
			return "You fool! He's dead!"; 
		}
		if (predicate.name.Equals("at"))
		{
			return "You fool! Get closer!";
		}
		if (predicate.name.Equals("nonSapientRecipient"))
		{
			return "You fool! You can't give things to animals!";
		}
		//default
		string str = predicate.name + " ";
		// Argument names are appended with no separator, so a predicate named P with arguments a
		// and b yields "You fool! P ab".
		foreach (UnityEngine.GameObject arg in predicate.arguments)
		{
			str += arg.name;
		}
		return "You fool! " + str;
	}

	/// <summary>
	/// Picks the sentence by the runtime class name; classes outside a namespace report just the
	/// name, e.g. WALK. Classes not listed leave the result as an empty string.
	/// </summary>
	public static string Translate (BolaAction action)
	{
        List<string> words = new List<string>();

        // Names are collected in the dictionary's enumeration order, which Dictionary does not
        // specify, yet the helpers read words by position.
        foreach(var item in action.arguments)
            {
                words.Add(item.Value.name);
            }

        string returnValue = string.Empty;

        switch (action.GetType().ToString())
        {
            // WALK and ACHIEVEGOAL produce the same walking sentence.
            case "WALK":
            case "ACHIEVEGOAL":
                returnValue = walk(words.ToArray());
                break;
            case "ATTACK" :
                returnValue = attack(words.ToArray());
                break;
            case "GIVE" :
                returnValue = give(words.ToArray());
                break;
            case "PICKUP" :
                 // Either an explicit stealing flag on the PICKUP or a blood-money item marks the
                 // pickup as theft before take runs.
                 if(((PICKUP)action).stealing)
                    {
                        stealing = true;
                    }

                    if(((PICKUP)action).item.GetComponent<Interactive>().bloodMoney){
                        stealing = true;
                    }

                returnValue = take(words.ToArray());
                break;
            case "CAST_LIGHT_SPELL" :
                returnValue = cast_light(words.ToArray());
                break;
            case "CAST_TELEPORT_SPELL" :
                returnValue = cast_teleport(words.ToArray());
                break;
            case "CAST_ALCHEMY_SPELL" :
                returnValue = cast_alchemy(words.ToArray());
                break;
            case "CAST_LOVE_SPELL" :
                returnValue = cast_love(words.ToArray());
                break;
            case "CAST_KILL_SPELL" :
                returnValue = cast_kill(words.ToArray());
                break;
            case "TRADE"  :
                returnValue = trade(words.ToArray());
                break;
            case "POISON"  :
                returnValue = poison(words.ToArray());
                break;
            case "EAT"  :
                returnValue = eat(words.ToArray());
                break;
            case "TALKTO":
                returnValue = talkto(words.ToArray());
                break;
            case "LOOKAT":
                returnValue = lookat(words.ToArray());
                break;
        }
        return returnValue;
    }
	
	/// <summary>
	/// Splitting on the delimiters and keeping every second token assumes the text alternates
	/// between other tokens and the ones kept; the first kept token is the action and the rest are
	/// its arguments. A prefix before the '(', such as "I2", is left out, so names keep every letter
	/// and digit.
	/// </summary>
	public static string Translate(string pddl, string name = "goblin") {
		principalName = name;
		string str = string.Empty;
		// Everything up to and including the first '(' is dropped before splitting; with no '('
		// IndexOf gives -1, so the whole string is kept.
		string[] words = pddl.Substring(pddl.IndexOf('(') + 1).Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
		List<string> temp = new List<string>();
		// Keeps odd-indexed tokens: for tokens t0 t1 t2 t3 t4 the kept list is t1 t3, where t1
		// becomes the action and t3 becomes words[0] for the helper.
		for (int i = 1; i < words.Length; i += 2) {
			temp.Add(words[i]);
		}
		// Needs at least two tokens; with fewer, temp is empty and indexing it throws
		// ArgumentOutOfRangeException.
		string action = temp[0];
		temp.RemoveAt(0);
		words = temp.ToArray();
		switch(action) {
			case "walk":
				str = walk(words);
				break;
			case "pickup":
                    // words[1] is taken as the item's object name; Find returns null when no such
                    // object exists, and both checks below test for that.
                    UnityEngine.GameObject item = UnityEngine.GameObject.Find(words[1]);

                    // An owner that is set, non-empty and not "goblin" makes the pickup a theft.
                    if(item != null && item.GetComponent<LootController>().MyTradeOwner != null && !item.GetComponent<LootController>().MyTradeOwner.Equals(string.Empty) && !item.GetComponent<LootController>().MyTradeOwner.Equals("goblin"))
                    {
                        stealing = true;
                    }

                    if(item != null && item.GetComponent<Interactive>().bloodMoney){
                        stealing = true;
                    }
				    str = take(words);
				    break;
			case "give":
				str = give(words);
				break;
			case "attack":
				str = attack(words);
				break;
			case "cast_light_spell":
				str = cast_light(words);
				break;
			case "cast_kill_spell":
				str = cast_kill(words);
				break;
			case "cast_alchemy_spell":
				str = cast_alchemy(words);
				break;
			case "cast_love_spell":
				str = cast_love(words);
				break;
			case "cast_teleport_spell":
				str = cast_teleport(words);
				break;				
			case "trade":
				str = trade(words);
				break;		
			case "poison":
				str = poison(words);
				break;
			case "eat":
				str = eat(words);
				break;	
			case "talkto":
				str = talkto(words);
				break;	
			case "lookat":
				str = lookat(words);
				break;	
			default:
				str = fail;
				break;
		}
		// A wrong word count, an unknown verb or an empty helper result all lead here, and the
		// caller gets the original text back.
		if (str.Equals(fail) || str.Equals(string.Empty))
        {
			return pddl;
		}
		return str;
	}

	/// <summary>
	/// Expects three words and names the third as the destination.
	/// </summary>
	private static string walk(string[] words) {
		if (words.Length != 3) { return fail; }
		return "Walk to the " + Clean(words[2]) + ".";
	}
	/// <summary>
	/// Expects three words and names the second; on a wrong count it returns before reading or
	/// clearing the flag.
	/// </summary>
	private static string take(string[] words) {
		if (words.Length != 3) { return fail; }
		if (stealing) {
			stealing = false;
			return "Steal the " + Clean(words[1]) + ".";
		}
		return "Take the " + Clean(words[1]) + ".";
	}
    private static string give(string[] words)
    {
        if (words.Length != 4) { return fail; }
        // The placeholder "something" in the recipient slot gives an open-ended sentence ending in
        // "to...".
        if (words[2].Equals("something")) { return "Give the " + Clean(words[1]) + " to..."; }
        return "Give the " + Clean(words[1]) + " to the " + Clean(words[2]) + ".";
    }
	private static string attack(string[] words) {
		if (words.Length != 3) { return fail; }
		return "Attack the " + Clean(words[1]) + ".";
	}
    /// <summary>
    /// Light and teleport ignore their words and do no length check.
    /// </summary>
    private static string cast_light(string[] words)
    {
		return "Cast the Light spell."; 
	}
	private static string cast_teleport(string[] words) {
		return "Cast the Teleport spell."; 
	}
	/// <summary>
	/// Reads the third word with no length check, so fewer than three words throws; "something"
	/// there gives the open-ended form.
	/// </summary>
	private static string cast_kill(string[] words) {
		if (words[2].Equals("something")) { return "Cast the \"Kill\" spell on..."; }
		return "Cast \"Kill\" on the " + Clean(words[2]); 
	}
	private static string cast_alchemy(string[] words) {
		if (words[2].Equals("something")) { return "Cast the \"Alchemy\" spell on..."; }
		return "Cast \"Alchemy\" on the " + Clean(words[2]) + "."; 
	}
	private static string cast_love(string[] words) {
		if (words[2].Equals("something")) { return "Cast the \"Love\" spell on..."; }
		return "Cast \"Love\" on the " + Clean(words[2]) + "."; 
	}
	/// <summary>
	/// Expects five words: the second is what is given up and the fourth is what is received, with
	/// "something" in that slot giving the open-ended form.
	/// </summary>
	private static string trade(string[] words) {
		if (words.Length != 5) { return fail; }
		if (words[3].Equals("something")) { return "Trade your " + Clean(words[1]) + " for..."; }
		return "Trade your " + Clean(words[1]) + " for the " + Clean(words[3]) + "."; 
	}
	/// <summary>
	/// The placeholder test reads the second word, while the sentence names the third.
	/// </summary>
	private static string poison(string[] words) {
		if (words.Length != 3) { return fail; }
		if (words[1].Equals("something")) { return "Poison..."; }
		return "Poison the " + Clean(words[2]) + "."; 
	}
	/// <summary>
	/// The verb comes from the LootController.drink flag of the object named by the second word,
	/// looked up with Find.
	/// </summary>
	private static string eat(string[] words) {
		if (words.Length != 2) { return fail; }
		string verb = "Eat";
		if (UnityEngine.GameObject.Find(words[1]).GetComponent<LootController>().drink) {
			verb = "Drink"; //drink
		}
		return verb + " the " + Clean(words[1]) + ".";
	}
	private static string talkto(string[] words) {
		if (words.Length != 2) { return fail; }
		return "Talk to the " + Clean(words[1]) + ".";
	}	
	private static string lookat(string[] words) {
		if (words.Length != 2) { return fail; }
		return "Examine the " + Clean(words[1]) + ".";
	}
    /// <summary>
    /// Three names map to fixed words first. Otherwise underscores become spaces, digits are
    /// removed, names containing " spell" are capitalised and one trailing space is trimmed. E.g.
    /// "old_door_2" becomes "old door 2", then "old door ", then "old door". A name made only of
    /// digits becomes empty, and the last-character check then throws.
    /// </summary>
    private static string Clean(string s) {
		if (s.Contains("spell_money")) { return "money"; }
        if (s.Contains("caveLedge")) { return "cave ledge";  }
        if (s.Contains("spell_torch")) { return "torch"; }
        s = System.Text.RegularExpressions.Regex.Replace(s, "_", " ");
		s = System.Text.RegularExpressions.Regex.Replace(s, @"\d", string.Empty);
		if (s.Contains(" spell")) { s = Capitalize(s); }
		if (s[s.Length - 1] == ' ') { s = s.Remove(s.Length - 1); }
		return s;
	}
    /// <summary>
    /// Upper-cases only the first character; null or empty input gives an empty string.
    /// </summary>
    private static string Capitalize(string s) {
        if (string.IsNullOrEmpty(s)) { return string.Empty; }
        return char.ToUpper(s[0]) + s.Substring(1);
    }
}
