/// <summary>
/// Plain field holder for one help-step record, with no behaviour of its own.
/// </summary>
public class HelpYouData
{
    public int ID;

    public int code;

    public int Level;

    public int EffectType;

    public int Conditions;

    public int[] Position;

    public int EventType;

    public int Tag;

    public string ImageName;
}
