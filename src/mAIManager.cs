/*
 * Scene-wide coordinator for the outfield AI, reached through the static instance set in Awake.
 * Init must run once, after the arena's local and visiting player lists hold three players each.
 * It gives each player a table of the three opponents, which Update re-sorts by distance every
 * half second so that index 0 is the nearest. CalculateDefensivePlayerTarget and GetClosestPlayer
 * read those tables. GetBallFreePosition and CalculateTeammateOffensiveTarget pick spots or field
 * zones from the ball's position and owner. The GetPathingLocation overloads turn a destination
 * into the next waypoint around the rectangles x 13..17 and x -17..-13 with |z| < 3.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class mAIManager : MonoBehaviour
{
    public static mAIManager instance;
    /// <summary>
    /// If more than one component awakens, the last one becomes instance.
    /// </summary>
    void Awake() { instance = this; }
    

    /// <summary>
    /// Bounds in seconds for the random reaction delay that mAIGoalie draws.
    /// </summary>
    static public float ai_Reaction_Delay_Min = 0.05f;
    static public float ai_Reaction_Delay_Max = 0.1f;

    /// <summary>
    /// Seconds between re-sorts of player_Distance_Table in Update.
    /// </summary>
    public static float RECALCULATE_DISTANCE_TABLE_TIME = 0.5f;

    // Position of a player based on their closest relation to what the ball point represents.
    private Dictionary<mPlayerControl, List<mPlayerControl>> player_Distance_Table = new Dictionary<mPlayerControl, List<mPlayerControl>>();

    /// <summary>
    /// In these support spots Left has negative z and Right positive z. Local spots lie at positive
    /// x and Visitor spots mirror them at negative x. Offense spots (x 12, z 8) lie further out
    /// than Defend spots (x 8, z 4).
    /// </summary>
    private Vector3 LocalDefendLeft  = new Vector3(8,0,-4);
    private Vector3 LocalDefendRight = new Vector3(8,0,4);

    private Vector3 LocalOffenseLeft = new Vector3(12, 0, -8);
    private Vector3 LocalOffenseRight = new Vector3(12,0,8);

    private Vector3 VisitorDefendLeft = new Vector3(-8, 0, -4);
    private Vector3 VisitorDefendRight = new Vector3(-8, 0, 4);

    private Vector3 VisitorOffenseLeft = new Vector3(-12, 0, -8);
    private Vector3 VisitorOffenseRight = new Vector3(-12, 0, 8);


    public void Init() 
    {
        List<mPlayerControl> allPlayers = new List<mPlayerControl>();
        // Indices 0 to 2 are local players and 3 to 5 are visitors, so the i < 3 and j >= 3 tests
        // below separate the teams.
        for (int i = 0; i < 6; i++)
        {
            if (i < 3)
            {
                allPlayers.Add(mArenaController.instance.playersLocal[i]);
            }
            else
            {
                allPlayers.Add(mArenaController.instance.playersVisit[i - 3]);
            }
        }
        // Create multiple tables.
        for (int i = 0; i < allPlayers.Count; i++)
        {
            // Make a table for this player.
            List<mPlayerControl> table = new List<mPlayerControl>();
            // Add all the players.
            for(int j = 0 ; j < allPlayers.Count; j++)
            {
                // Make sure they aren't the same person.
                if (i != j)
                {
                    // Make sure they are on the other team.
                    if(i < 3)
                    {
                        // Only opponents are added, so every table has exactly three entries, in
                        // index order until the first sort.
                        if(j >= 3)
                            table.Add(allPlayers[j]);
                    }
                    else
                    {
                        if(j < 3)
                            table.Add(allPlayers[j]);
                    }
                }
            }
            // Dictionary.Add throws on a key already present, so a second call to Init fails on
            // its first player.
            player_Distance_Table.Add(allPlayers[i], table);
        }
    }

    float rdt_Timer = 0;
    private void Update()
    {
        // The check runs before deltaTime is added, so the re-sort happens on the first frame
        // after more than 0.5 s has accumulated. Before Init the dictionary is empty and nothing
        // is sorted.
        if (rdt_Timer > RECALCULATE_DISTANCE_TABLE_TIME)
        {
            Maintain_Ordered_List();
            rdt_Timer = 0;
        }
        rdt_Timer += Time.deltaTime;
    }
    private void Maintain_Ordered_List()
    {
        // Sort the lists.
        foreach (KeyValuePair<mPlayerControl, List<mPlayerControl>> kvp in player_Distance_Table)
        {
            // Sorts ascending by distance from the table's owner, in place. Between sorts the
            // order can lag real positions by about half a second.
            kvp.Value.Sort(delegate(mPlayerControl c1, mPlayerControl c2)
            {
                return Vector3.Distance(kvp.Key.transform.position, c1.transform.position).CompareTo(Vector3.Distance(kvp.Key.transform.position, c2.transform.position));
            });
        }
    }


    /// <summary>
    /// The teammate nearest the ball targets the ball itself. The middle one takes a support spot
    /// on the ball's z side, and the farthest takes the spot on the opposite z side. Team 0 gets
    /// Offense spots and team 1 Defend spots, on the Local or Visitor half according to the sign of
    /// the ball's x.
    /// </summary>
    public Vector3 GetBallFreePosition(mPlayerControl player)
    {
        Vector3 target = Vector3.zero;

        // Find the teammates.
        List<mPlayerControl> teammates = player.stateManager.ai.GetTeammates();

        // Get the distance to between our position and the ball.
        float playerDistance = Vector3.Distance(mArenaController.instance.Ball.transform.position , player.transform.position);
        // GetTeammates must return at least two players, or this indexing throws.
        float teammateFirstDist = Vector3.Distance(mArenaController.instance.Ball.transform.position, teammates[0].transform.position);
        float teammateSecondDist = Vector3.Distance(mArenaController.instance.Ball.transform.position, teammates[1].transform.position);

        // If we're not the farthest
        if (playerDistance < teammateFirstDist || playerDistance < teammateSecondDist)
        {
            if (playerDistance < teammateFirstDist && playerDistance < teammateSecondDist)
            {
                target = mArenaController.instance.Ball.transform.position;
            }
            else
            {
                // Worked case: team 0's middle player with the ball at (5, 0, -2) has x >= 0 and z
                // < 0, so it gets LocalOffenseLeft (12, 0, -8).
                if (player.teamID == 0)
                {
                    if (mArenaController.instance.Ball.transform.position.x >= 0)
                    {
                        if (mArenaController.instance.Ball.transform.position.z >= 0)
                        {
                            target = LocalOffenseRight;
                        }
                        else
                        {
                            target = LocalOffenseLeft;
                        }
                    }
                    else
                    {
                        if (mArenaController.instance.Ball.transform.position.z >= 0)
                        {
                            target = VisitorOffenseRight;
                        }
                        else
                        {
                            target = VisitorOffenseLeft;
                        }
                    }
                }
                else
                {
                    if (mArenaController.instance.Ball.transform.position.x >= 0)
                    {
                        if (mArenaController.instance.Ball.transform.position.z >= 0)
                        {
                            target = LocalDefendRight;
                        }
                        else
                        {
                            target = LocalDefendLeft;
                        }
                    }
                    else
                    {
                        // This test is strict, so a ball at exactly z = 0 on the visitor half
                        // sends team 1's middle player left. The other middle-branch tests send z
                        // = 0 right.
                        if (mArenaController.instance.Ball.transform.position.z > 0)
                        {
                            target = VisitorDefendRight;
                        }
                        else
                        {
                            target = VisitorDefendLeft;
                        }
                    }
                }
            }
        }
        else
        {
            // For the same ball at (5, 0, -2), team 0's farthest player gets LocalOffenseRight
            // (12, 0, 8), the side away from the ball.
            if (player.teamID == 0)
            {
                if (mArenaController.instance.Ball.transform.position.x > 0)
                {
                    if (mArenaController.instance.Ball.transform.position.z > 0)
                    {
                        target = LocalOffenseLeft;
                    }
                    else
                    {
                        target = LocalOffenseRight;
                    }
                }
                else
                {
                    if (mArenaController.instance.Ball.transform.position.z >= 0)
                    {
                        target = VisitorOffenseLeft;
                    }
                    else
                    {
                        target = VisitorOffenseRight;
                    }
                }
            }
            else
            {
                if (mArenaController.instance.Ball.transform.position.x > 0)
                {
                    if (mArenaController.instance.Ball.transform.position.z > 0)
                    {
                        target = LocalDefendLeft;
                    }
                    else
                    {
                        target = LocalDefendRight;
                    }
                }
                else
                {
                    if (mArenaController.instance.Ball.transform.position.z > 0)
                    {
                        target = VisitorDefendLeft;
                    }
                    else
                    {
                        target = VisitorDefendRight;
                    }
                }
            }
        }
        return target;
    }
    /// <summary>
    /// Acts only for the ball owner, and only when a team 0 owner is at x &lt;= 0 or a team 1 owner
    /// is at x &gt;= 0. It then passes the zone at the owner's position to PlayerInputOverride.
    /// </summary>
    public void MovementOverride(mPlayerControl player)
    {
        if (player.gameObject != mArenaController.instance.Ball.owner)
            return;
        if (player.teamID == 0)
        {
            if (player.gameObject.transform.position.x > 0)
            {
                return;
            }
        }
        else
        {
            if (player.gameObject.transform.position.x < 0)
            {
                return;
            }
        }

        mFieldPointData zone = mPositionData.instance.GetZoneAtPoint(player.gameObject.transform.position);
        mPositionData.instance.PlayerInputOverride(player.gameObject, zone);
    }

    /// <summary>
    /// Picks which opponent this player marks. An opponent is taken if the pairing is mutual, or if
    /// this player is that opponent's second nearest and that opponent's own nearest does not rank
    /// it first. The nearest and second-nearest opponents are tested in turn, and failing both, the
    /// third is returned. Each call decides for one player and stores nothing.
    /// </summary>
    public mPlayerControl CalculateDefensivePlayerTarget(mPlayerControl player)
    {
        // See if this person likes who is close to them.
        List<mPlayerControl> targetDistTable = player_Distance_Table[player];
        // Check if the individual has themselves as the closest proximity
        mPlayerControl first = targetDistTable[0];
        // The opponent's nearest comes from that opponent's own table, so it is a member of this
        // player's team.
        mPlayerControl firstClosest = player_Distance_Table[first][0];
        if (firstClosest == player)
        {
            return first;
        }

        // Check to see if the closest mPlayerControl has themselves as the second closest and if the one closest to it does not have it as their closest, so it is not taken.
        if (player_Distance_Table[first][1] == player && player_Distance_Table[firstClosest][0] != first)
        {
            // Example: A's table is [X, Y, Z], X's is [B, A, C] and B's is [Y, X, C]. A is X's
            // second nearest and B ranks Y first, so A gets X.
            return first;
        }
        // Reached when the nearest opponent is claimed, so the same two tests are applied to the
        // second nearest.
        mPlayerControl second = targetDistTable[1];
        mPlayerControl secondClosest = player_Distance_Table[second][0];
        if (secondClosest == player)
        {
            return second;
        }
        // Likewise for the second closest opponent: this player is its second closest and it is
        // not taken by the one closest to it.
        if (player_Distance_Table[second][1] == player && player_Distance_Table[secondClosest][0] != second)
        {
            return targetDistTable[1];
        }

        // Neither nearer opponent qualified, so the farthest is returned whether or not it is also
        // another player's pick.
        return targetDistTable[2];
    }

    /// <summary>
    /// Returns the zone mPositionData already holds for this player if there is one. Otherwise it
    /// finds a zone at the player's position, mirroring x when the player stands on the other half.
    /// When no mirror applies, it registers the player through TryAddPlayerToPointData.
    /// </summary>
    public mFieldPointData CalculateTeammateOffensiveTarget(mPlayerControl player)
    {
        mFieldPointData zone = mPositionData.instance.GetPlayerFPD(player.gameObject);
        if(zone != null)
        {
            return zone;
        }
        // Otherwise do some more difficult stuff.
        Vector3 target = player.transform.position;

        if (player.teamID == 0)
        {
            // This reads the ball owner's AI, so the path needs a non-null Ball.owner that carries
            // mPlayerControl. With a goalie on the ball, team 0 is moved to x > 0, otherwise to x
            // < 0, and team 1 is the reverse. Only x flips: (-6, 0, 2) becomes (6, 0, 2).
            if (mArenaController.instance.Ball.owner.GetComponent<mPlayerControl>().stateManager.ai.isGoalie())
            {
                if (player.gameObject.transform.position.x < 0)
                {
                    target = new Vector3(-player.transform.position.x, player.transform.position.y, player.transform.position.z);
                    zone = mPositionData.instance.GetZoneAtPoint(target);
                }
            }
            else
            {
                if (player.gameObject.transform.position.x > 0)
                {
                    target = new Vector3(-player.transform.position.x, player.transform.position.y, player.transform.position.z);
                    zone = mPositionData.instance.GetZoneAtPoint(target);
                }
            }
        }
        else
        {
            if (mArenaController.instance.Ball.owner.GetComponent<mPlayerControl>().stateManager.ai.isGoalie())
            {
                if (player.gameObject.transform.position.x > 0)
                {
                    target = new Vector3(-player.transform.position.x, player.transform.position.y, player.transform.position.z);
                    zone = mPositionData.instance.GetZoneAtPoint(target);
                }
            }
            else
            {
                if (player.gameObject.transform.position.x < 0)
                {
                    target = new Vector3(-player.transform.position.x, player.transform.position.y, player.transform.position.z);
                    zone = mPositionData.instance.GetZoneAtPoint(target);
                }
            }
        }
        // Entered when no mirror was needed or the mirrored point had no zone. A zone found
        // through the mirror is returned without TryAddPlayerToPointData being called.
        if (zone == null)
        {
            zone = mPositionData.instance.GetZoneAtPoint(target);
            // side starts as teamID and swaps when a goalie owns the ball, the same condition that
            // swaps the mirror direction above.
            int side = player.teamID;
            if(mArenaController.instance.Ball.owner.GetComponent<mPlayerControl>().stateManager.ai.isGoalie())
            {
                if (player.teamID == 0)
                    side = 1;
                if(player.teamID == 1)
                    side = 0;
            }
            // If the zone refuses the player, the zones on that side are tried in list order,
            // skipping the one just refused. If none accepts, the refused zone is still returned.
            if (!mPositionData.instance.TryAddPlayerToPointData(player.gameObject, zone))
            {
                List<mFieldPointData> possibleField = mPositionData.instance.GetAllFieldDataOnSide(side);
                for (int j = 0; j < possibleField.Count; j++)
                {
                    // skip our target.
                    if (possibleField[j] == zone)
                    {
                        continue;
                    }
                    if (mPositionData.instance.TryAddPlayerToPointData(player.gameObject, possibleField[j]))
                    {
                        zone = possibleField[j];
                        break;
                    }
                }
            }
        }
        return zone;
    }

    public mPlayerControl GetClosestPlayer(mPlayerControl player)
    {
        // Nearest opponent as of the last Maintain_Ordered_List sort, not by live positions.
        return player_Distance_Table[player][0];
    }

    /// <summary>
    /// A target inside either rectangle (x from 13 to 17 or from -17 to -13 inclusive, |z| &lt; 3
    /// exclusive) is replaced by tarPlayer's current position, which is then routed like any other
    /// destination.
    /// </summary>
    public Vector3 GetPathingLocation( mPlayerControl tarPlayer ,Vector3 target , Vector3 _mPos )
    {
        Vector3 pathingLoc = target;

        if (target.x <= -13 && target.x >= -17 && target.z < 3 && target.z > -3)
        {
            pathingLoc = tarPlayer.transform.position;
        }
        if (target.x >= 13 && target.x <= 17 && target.z < 3 && target.z > -3)
        {
            pathingLoc = tarPlayer.transform.position;
        }
        return GetPathingLocation(pathingLoc, _mPos);
    }
    /// <summary>
    /// Routes only when the destination or the current position is past x -13 or 13, and the
    /// negative side is checked first. A trip from x 15 to x -15 therefore goes through
    /// HandleVisitorNet, while points between pass through unchanged.
    /// </summary>
    public Vector3 GetPathingLocation(Vector3 target , Vector3 _mPos)
    {
        Vector3 pathingLocation = target;
        if (target.x < -13 || _mPos.x < -13)
        {
            pathingLocation = HandleVisitorNet(pathingLocation, _mPos);
            return pathingLocation;
        }
        else if (target.x > 13 || _mPos.x > 13)
        {
            pathingLocation = HandleLocalNet(pathingLocation, _mPos);
            return pathingLocation;
        }

        return pathingLocation;
    }

    /// <summary>
    /// Returns only the next waypoint around the rectangle x 13..17, |z| &lt; 3, using its corners
    /// (13, ±3) and (17, ±3), so reaching one waypoint and asking again yields the next. Trace:
    /// target (20, 0, 0) from (5, 0, 1) gives (13, 0, 3). From (13, 0, 3) it gives (17, 0, 3), and
    /// from (17, 0, 3) the target itself.
    /// </summary>
    private Vector3 HandleLocalNet(Vector3 target, Vector3 _mPos)
    {
        Vector3 pathingLocation = target;
        float xLine = 13;
        float xBounds = 17;
        if (pathingLocation.x >= xLine)
        {
            // Target behind the rectangle, at x >= 17.
            if (pathingLocation.x >= xBounds)
            {
                if (_mPos.x < xLine)
                {
                    // Outside the z gap the runner first steps to x 13 at its own z. Inside the
                    // gap it heads for the front corner on its own side, with z = 0 counted as
                    // negative.
                    if (_mPos.z >= 3 || _mPos.z <= -3)
                    {
                        pathingLocation = new Vector3(xLine, 0, _mPos.z);
                    }
                    else
                    {
                        if (_mPos.z > 0)
                        {
                            pathingLocation = new Vector3(xLine, 0, 3);
                        }
                        else
                        {
                            pathingLocation = new Vector3(xLine, 0, -3);
                        }
                    }
                }
                else
                {
                    if (_mPos.x >= xBounds)
                    {
                        return pathingLocation;
                    }

                    // Beside the rectangle, with x from 13 up to 17: outside the gap it slides
                    // along to x 17 at its own z, and inside the gap it goes back out to a front
                    // corner.
                    if (_mPos.z >= 3 || _mPos.z <= -3)
                    {
                        pathingLocation = new Vector3(xBounds, 0, _mPos.z);
                    }
                    else
                    {
                        if (_mPos.z > 0)
                        {
                            pathingLocation = new Vector3(xLine, 0, 3);
                        }
                        else
                        {
                            pathingLocation = new Vector3(xLine, 0, -3);
                        }
                    }
                }
            }
            else
            {
                // Target inside the strip from 13 up to 17. From in front it goes straight only
                // when already clear of the gap on the target's z side, and otherwise to the front
                // corner on the target's side.
                if (_mPos.x <= xLine)
                {
                    if ((pathingLocation.z > 0 && _mPos.z >= 3) || (pathingLocation.z < 0 && _mPos.z <= -3))
                    {
                        return pathingLocation;
                    }

                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }
                }
                else if (_mPos.x > xBounds)
                {
                    // From behind, past x 17, it heads for the back corner on the target's z side.
                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xBounds, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xBounds, 0, -3);
                    }
                }
                else
                {
                    // With both points in the strip it goes straight when their z signs match, and
                    // otherwise to the front corner on the runner's side.
                    if ((pathingLocation.z > 0 && _mPos.z > 0) || (pathingLocation.z < 0 && _mPos.z < 0))
                    {
                        return pathingLocation;
                    }
                    if (_mPos.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }
                }
            }
        }
        else
        {
            // Target in front while the runner is past x 13. From behind the runner uses the back
            // corner on the target's side, and from the strip the front corner on its own side.
            if (_mPos.x > xLine)
            {
                if (_mPos.x > xBounds)
                {
                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xBounds, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xBounds, 0, -3);
                    }
                }
                else
                {
                    if (_mPos.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }

                }
            }
            else
            {
                return pathingLocation;
            }
        }

        return pathingLocation;
    }

    /// <summary>
    /// Mirror of HandleLocalNet across x = 0, with xLine -13, xBounds -17 and every x comparison
    /// reversed. Target (-20, 0, 0) from (-5, 0, -1) gives (-13, 0, -3), then (-17, 0, -3), then
    /// the target.
    /// </summary>
    private Vector3 HandleVisitorNet(Vector3 target, Vector3 _mPos)
    {
        Vector3 pathingLocation = target;
        float xLine = -13;
        float xBounds = -17;
        if (pathingLocation.x <= xLine)
        {
            if (pathingLocation.x <= xBounds)
            {
                // Runner in front of the rectangle at x > -13: step to x -13 at its own z, or to
                // the front corner on its z side when inside the gap.
                if (_mPos.x > xLine)
                {
                    if (_mPos.z >= 3 || _mPos.z <= -3)
                    {
                        pathingLocation = new Vector3(xLine, 0, _mPos.z);
                    }
                    else
                    {
                        if (_mPos.z > 0)
                        {
                            pathingLocation = new Vector3(xLine, 0, 3);
                        }
                        else
                        {
                            pathingLocation = new Vector3(xLine, 0, -3);
                        }
                    }
                }
                else
                {
                    if (_mPos.x <= xBounds)
                    {
                        return pathingLocation;
                    }

                    if (_mPos.z >= 3 || _mPos.z <= -3)
                    {
                        pathingLocation = new Vector3(xBounds, 0, _mPos.z);
                    }
                    else
                    {
                        if (_mPos.z > 0)
                        {
                            pathingLocation = new Vector3(xLine, 0, 3);
                        }
                        else
                        {
                            pathingLocation = new Vector3(xLine, 0, -3);
                        }
                    }
                }
            }
            else
            {
                // Target inside the strip from -17 to -13, with the same three runner cases as the
                // local strip.
                if (_mPos.x >= xLine)
                {
                    if ((pathingLocation.z > 0 && _mPos.z >= 3) || (pathingLocation.z < 0 && _mPos.z <= -3))
                    {
                        return pathingLocation;
                    }

                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }
                }
                else if (_mPos.x < xBounds)
                {
                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xBounds, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xBounds, 0, -3);
                    }
                }
                else
                {
                    if ((pathingLocation.z > 0 && _mPos.z > 0) || (pathingLocation.z < 0 && _mPos.z < 0))
                    {
                        return pathingLocation;
                    }
                    if (_mPos.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }
                }
            }
        }
        else
        {
            // Target in front while the runner is past x -13: use the back corner from beyond -17,
            // otherwise the front corner on the runner's side.
            if (_mPos.x < xLine)
            {
                if (_mPos.x < xBounds)
                {
                    if (pathingLocation.z > 0)
                    {
                        pathingLocation = new Vector3(xBounds, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xBounds, 0, -3);
                    }
                }
                else
                {
                    if (_mPos.z > 0)
                    {
                        pathingLocation = new Vector3(xLine, 0, 3);
                    }
                    else
                    {
                        pathingLocation = new Vector3(xLine, 0, -3);
                    }

                }
            }
            else
            {
                return pathingLocation;
            }
        }
        return pathingLocation;
    }
}
