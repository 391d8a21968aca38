/*
 * A scripted tutorial made of ordered steps, a current step index kept only at runtime, and a
 * diamond reward paid on completion.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

public class Guide
{
    public GuideType Type;
    public List<Step> Steps;
    [XmlIgnore]
    public int StepIndex;
    public int Diamond;

    public Step GetStep()
    {
        return Steps[StepIndex];
    }

    public enum GuideType
    {
        FirstGame,
        UnlockHero
    }
}
