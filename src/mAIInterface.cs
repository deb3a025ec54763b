/*
 * Base for per-player AI controllers. It holds the controlled mPlayerControl and supplies
 * do-nothing defaults that mAIGoalie and mAIManager build on.
 */
using System.Collections.Generic;

public class mAIInterface
{
    public enum AI_Position { CENTER, LEFT, RIGHT};

    public mPlayerControl mControl;

    public mAIInterface(mPlayerControl control)
    {
        mControl = control;
    }

    public virtual void ControlUpdate() { }
    public virtual bool isGoalie() { return false; }
    public virtual void AddToProxyTrigger(mPlayerControl nPlayer) { }
    public virtual void RemoveFromProxyTrigger(mPlayerControl nPlayer) { }

    /// <summary>
    /// mAIManager.GetBallFreePosition reads two entries, so an AI used there must override this.
    /// </summary>
    public virtual List<mPlayerControl> GetTeammates()
    {
        return new List<mPlayerControl>();
    }

    public virtual List<mPlayerControl> GetProxyPlayers()
    {
        return new List<mPlayerControl>();
    }
}
