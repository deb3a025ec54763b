/*
 * Runs one match's game flow. Awake reads the difficulty and competition kind from PlayerPrefs,
 * collects the tagged players and goalkeepers, and, for games that are neither training nor
 * online, skins the prebuilt squads from team XML resources. In online play, Start destroys the
 * offline ball and players and spawns four networked players through Photon; the ball is spawned
 * on the master client only. Update runs a state machine that only steps once timeToChangeState is
 * negative. It goes PRE_GOAL, then GOAL (a four second wait), then PREPARE_TO_KICK_OFF, then
 * KICK_OFF, and back to PLAYING. The scoredbylocal and scoredbyvisiting flags steer this cycle and
 * are cleared before the kick-off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Text;
using UnityEngine.UI;

public class CoreGame : Photon.MonoBehaviour {
  /// <summary>
  /// Outfield players for the local side, assigned in the Inspector. LoadTeams skins slot k-1 from
  /// the k-th player node of the team XML, because node 0 is skipped.
  /// </summary>
  public Player[] playersLocal;
  /// <summary>
  /// Visiting-side counterpart of playersLocal, filled the same way from the visiting team's XML.
  /// </summary>
  public Player[] playersVisit;
  public Material localTeam;
  public Material visitTeam;
  [HideInInspector]
  public bool scoredbylocal;
  [HideInInspector]
  public bool scoredbyvisiting;
  public List<GameObject> players;
  public List<GameObject> oponents;
  private GameObject goalkeeper;
  private GameObject GoalKeeper_Opponent;
  public GameObject lastTouched;
  public enum InGameState { CAMERA_SHOW,PLAYING, TRAINING, TRAINING_FINISH,PREPARE_TO_KICK_OFF,KICK_OFF,PRE_GOAL, GOAL}
  /// <summary>
  /// Begins as PLAYING. Start forces PLAYING again in online games.
  /// </summary>
  private InGameState state = InGameState.PLAYING;
  /// <summary>
  /// Reduced by the frame time on every Update. The switch in Update only runs while this value is
  /// below zero.
  /// </summary>
  public float timeToChangeState;
  public enum LevelOfDifficulty { EASY, MEDIUM, HARD}
  public LevelOfDifficulty difficulty = LevelOfDifficulty.MEDIUM;
  /// <summary>
  /// Seconds spent in GOAL before moving on to PREPARE_TO_KICK_OFF. It is set back to 4 each time
  /// it expires.
  /// </summary>
  private float timeToKickOff=4.0f;
  public Ball Ball;
  public Transform center;
  private string whoLastTouched;
  public GameObject areaCorner;
  public GameObject goalKeeper;
  public GameObject lastCandidate;
  public int score_local;
  public int score_visiting;
  public Transform target_oponent_goal;
  public ScorerTimeHUD scorerTime;
  public int bFirstHalf;
  public enum eKindCompetition {FRIENDLY, ONLINE }
  public eKindCompetition kindCompetition;

  public Image spriteShieldLocal;
  public Image spriteShieldVisit;
  /// <summary>
  /// Team colours parsed by LoadTeams in document order. Entry j tints material j of each local
  /// player's mesh.
  /// </summary>
  private readonly Color[] colorsTeamLocal = new Color[8];
  private readonly Color[] colorsTeamVisit = new Color[8];
  public AudioClip finalSound;
  private bool playedFinalSound = false;

  /// <summary>
  /// Spawn slots 0–3 for online players, read together with onlineTypePlayers and onlineNumbers at
  /// the same index. The non-master client mirrors these positions in z.
  /// </summary>
  public Vector3[] onlinePostionPlayers;
  public Player.TypePlayer[] onlineTypePlayers = new Player.TypePlayer[] { Player.TypePlayer.ATTACKER, Player.TypePlayer.DEFENDER,Player.TypePlayer.MIDDLER, Player.TypePlayer.MIDDLER};
  public string[] onlineNumbers = new string[]{"2","3","4","9"};

  public InGameState GetState() {
    return state;
  }
  public void SetState(InGameState _state) {
    state = _state;
  }
  void Awake() {
    // Turns Photon message processing back on for this scene. If there is no connection while the
    // game is online, the scene returns to the main menu.
    PhotonNetwork.isMessageQueueRunning = true;
    if (!PhotonNetwork.connected && (kindCompetition == eKindCompetition.ONLINE || PlayerPrefs.GetString("KindCompetition") == "Online")) {
      Application.LoadLevel("MainMenu");
    }

    // A missing key defaults to Medium. A stored string other than Easy, Medium or Hard leaves the
    // Inspector value unchanged.
    if (!PlayerPrefs.HasKey("LevelOfDifficulty")) {
      PlayerPrefs.SetString("LevelOfDifficulty", "Medium");
    }
    string difficultystr = PlayerPrefs.GetString("LevelOfDifficulty");
    if (difficultystr == "Easy") {
      difficulty = LevelOfDifficulty.EASY;
    } else if (difficultystr == "Medium") {
      difficulty = LevelOfDifficulty.MEDIUM;
    } else if (difficultystr == "Hard") {
      difficulty = LevelOfDifficulty.HARD;
    }

    //No hay equips seleccionats
    string str_local = PlayerPrefs.GetString("Local");
    string str_visit = PlayerPrefs.GetString("Visit");


    if(str_local == string.Empty && str_visit == string.Empty){
      str_local = "EEUU";
      str_visit = "Germany";
    }

    // These lists are snapshots of the tagged objects that exist at Awake. The online branch of
    // Start clears and rebuilds them.
    players = new List<GameObject>(GameObject.FindGameObjectsWithTag("PlayerTeam1"));
    oponents = new List<GameObject>(GameObject.FindGameObjectsWithTag("OponentTeam"));

    goalkeeper = GameObject.FindGameObjectWithTag("GoalKeeper");
    GoalKeeper_Opponent = GameObject.FindGameObjectWithTag("GoalKeeper_Opponent");

    // Training keeps the scene's squads as they are. Online renames the sides to Player_1 and
    // Player_2, which are also the team resource names Start passes to SetTeamColorsToPlayer.
    if (PlayerPrefs.GetString("KindCompetition") != "Training" && PlayerPrefs.GetString("KindCompetition") != "Online") {
      LoadTeams(PlayerPrefs.GetString("Local"), PlayerPrefs.GetString("Visit"));    
    } else if (PlayerPrefs.GetString("KindCompetition") == "Online") {
      PlayerPrefs.SetString("Local", "Player_1");
      PlayerPrefs.SetString("Visit", "Player_2");
    }

    // Starts the one-second cycle that the PLAYING case counts down.
    timeToChangeTimeMatch = 1.0f;
  }
  private IEnumerator LoadScene(string _name) {
    yield return new WaitForSeconds(0.1f);
    Application.LoadLevel(_name);
  }
  private void Nothing() { 
  }
  /// <summary>
  /// Any remote player leaving ends the online match for this client.
  /// </summary>
  public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) {
    PhotonNetwork.Disconnect();
    Application.LoadLevel("MainMenu");
  }
  void Start() {
    // The stored competition kind only overrides the Inspector value for Friendly and Online. Any
    // other string keeps the serialized kindCompetition.
    string kindCompetitionPlayerPrefs = PlayerPrefs.GetString("KindCompetition");
    
    if (kindCompetitionPlayerPrefs == "Friendly") {
      kindCompetition = eKindCompetition.FRIENDLY;
      PlayerPrefs.SetString("NeverPlayed", "Yes");
    }
    if (kindCompetitionPlayerPrefs == "Online") {
      kindCompetition = eKindCompetition.ONLINE;

      // Online play replaces the scene's offline ball and players with networked copies, so these
      // are removed first, at once, so the other client's lookup of the networked ball below
      // cannot find the offline one.
      DestroyImmediate(Ball.gameObject);
      foreach(GameObject go in players) {
        DestroyImmediate(go);
      }
      foreach(GameObject go in oponents) {
        DestroyImmediate(go);
      }
      players.Clear();
      oponents.Clear();

      // Each client spawns its own four networked players: the master client at z = 4, the other
      // at z = -4. Both are then moved to their slot position.
      for(int i = 0;i < 4;++i) {
        GameObject go = null;
        if (PhotonNetwork.isMasterClient) {
          go = PhotonNetwork.Instantiate("Player_Online", new Vector3(0, 0, 4), Quaternion.identity, 0);
          players.Add(go);
        } else {
          go = PhotonNetwork.Instantiate("Player_Online", new Vector3(0, 0, -4), Quaternion.identity, 0);
          players.Add(go);
        }
        go.transform.position = onlinePostionPlayers[i];
        go.GetComponent<Player>().type = onlineTypePlayers[i];
        // The non-master negates z so the two sides face each other across the centre; for
        // example, slot (3, 0, 5) becomes (3, 0, -5).
        if (!PhotonNetwork.isMasterClient) {
          go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -go.transform.position.z);
        }

        // The master dresses its players in the Player_1 team colours and the other client uses
        // Player_2. The shirt numbers come from onlineNumbers.
        if (PhotonNetwork.isMasterClient) {
          SetTeamColorsToPlayer(go, "Player_1", onlineNumbers[i]);
        } else {
          SetTeamColorsToPlayer(go, "Player_2", onlineNumbers[i]);
        }
        // Retagged so that lookups by PlayerTeam1 treat every spawned player as this client's
        // side.
        go.tag = "PlayerTeam1";
      }
      if (PhotonNetwork.isMasterClient) {
        GameObject ball = PhotonNetwork.Instantiate("Ball_Online", new Vector3(-2, 4, 1), Quaternion.identity, 0);
        Ball = ball.GetComponent<Ball>();
      } else {
        Ball = (Ball)FindObjectOfType(typeof(Ball));
      }
    }

    if (kindCompetition == eKindCompetition.ONLINE) {
      state = InGameState.PLAYING;
    }

    // Reset to zero at the start of every match, offline or online.
    bFirstHalf = 0;
  }
  /// <summary>
  /// Starts the final clip looping. The ten second wait only ends the coroutine and does not stop
  /// the sound.
  /// </summary>
  private IEnumerator PlayFinalSound() {
    this.gameObject.GetComponent<AudioSource>().clip = finalSound;
    this.gameObject.GetComponent<AudioSource>().loop = true;
    this.gameObject.GetComponent<AudioSource>().Play();
    yield return new WaitForSeconds(10.0f);
  }
  /// <summary>
  /// Reports true while any of the four diving clear animations is playing. The GOAL state uses it
  /// to avoid cutting a dive short with RESTING.
  /// </summary>
  public bool CheckIfGKisFlying(GoalKeeper gk) {
    if (gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_right_up") ||gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_right_down") ||gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_left_up") ||gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_left_down")) {
      return true;
    }
    return false;
  }
  /// <summary>
  /// One-second cycle used only in the PLAYING state. Online it is refilled to 1 each time it drops
  /// below zero; offline it simply keeps decreasing.
  /// </summary>
  private float timeToChangeTimeMatch{get;set;}
  void Update() {
    timeToChangeState -= Time.deltaTime;
    if (timeToChangeState < 0) {
      switch (state) {
        case InGameState.TRAINING:
          break;
        case InGameState.TRAINING_FINISH:
          break;
        case InGameState.PLAYING:
          timeToChangeTimeMatch -= Time.deltaTime;
          if (kindCompetition == eKindCompetition.ONLINE) {
            if (timeToChangeTimeMatch < 0) {
              timeToChangeTimeMatch = 1.0f;
            }
          }
          break;
        case InGameState.PRE_GOAL:
          // Offline only: every player first returns to the rest clip. Then one side celebrates
          // and the other looks sad, chosen by scoredbylocal alone. Both branches move straight to
          // GOAL.
          if (kindCompetition != eKindCompetition.ONLINE) {
            foreach (GameObject player in players) {
              player.GetComponent<Animation>().Play("rest");
              if (scoredbylocal) {
                player.GetComponent<Player>().SetState(Player.Player_State.CELEBRATION);
              } else {
                player.GetComponent<Player>().SetState(Player.Player_State.SAD);
              }
            }
            foreach (GameObject player in oponents) {
              player.GetComponent<Animation>().Play("rest");
              if (scoredbylocal) {
                player.GetComponent<Player>().SetState(Player.Player_State.SAD);
              } else {
                player.GetComponent<Player>().SetState(Player.Player_State.CELEBRATION);
              }
            }
          }
          state = InGameState.GOAL;
          break;
        case InGameState.GOAL:
          // Each frame in GOAL, an offline keeper that is not mid-dive is set to RESTING. The null
          // checks allow scenes without one of the keeper tags.
          if (kindCompetition == eKindCompetition.ONLINE) {
          } else {
            if (GoalKeeper_Opponent) {
              if (!CheckIfGKisFlying(GoalKeeper_Opponent.GetComponent<GoalKeeper>())) {
                GoalKeeper_Opponent.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.RESTING);
              }
            }
            if (goalkeeper) {
              if (!CheckIfGKisFlying(goalkeeper.GetComponent<GoalKeeper>())) {
                goalkeeper.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.RESTING);
              }
            }
          }
          // Frame-time countdown; at 60 frames per second the four seconds last about 240 frames,
          // provided timeToChangeState stays negative.
          timeToKickOff -= Time.deltaTime;
          if (timeToKickOff < 0) {
            timeToKickOff = 4.0f;
            state = InGameState.PREPARE_TO_KICK_OFF;
          }
          break;
        case InGameState.KICK_OFF:
          // Every player gets automatic movement and is snapped back to its stored initial
          // position before play resumes.
          foreach (GameObject player in players) {
            player.GetComponent<Player>().SetState(Player.Player_State.MOVE_AUTOMATIC);
            player.transform.position = player.GetComponent<Player>().initialPosition;
          }
          foreach (GameObject player in oponents) {
            player.GetComponent<Player>().SetState(Player.Player_State.MOVE_AUTOMATIC);
            player.transform.position = player.GetComponent<Player>().initialPosition;
          }
          state = InGameState.PLAYING;
          break;
        case InGameState.PREPARE_TO_KICK_OFF:
          // Online, the ball goes 10 units from the centre along z. If local scored it goes to
          // -10; otherwise it goes to +10, which also covers the case where neither flag is set.
          if (kindCompetition == eKindCompetition.ONLINE) {
            if (scoredbylocal) {
              Ball.transform.position = center.position + new Vector3(0, 0, -10);
            } else {
              Ball.transform.position = center.position + new Vector3(0, 0, 10);
            }
            scoredbylocal = false;
            scoredbyvisiting = false;
          } else {
            // Offline, everyone turns toward the ball. The keeper of the side that conceded then
            // holds it kinematically and plays the throw animation. If neither flag is set, nobody
            // is given the ball.
            foreach (GameObject player in players) {
              player.transform.LookAt(Ball.transform);
            }
            foreach (GameObject player in oponents) {
              player.transform.LookAt(Ball.transform);
            }
            if (scoredbyvisiting) {
              Ball.owner = goalkeeper;
              Ball.GetComponent<Rigidbody>().isKinematic = true;
              goalkeeper.GetComponent<Animation>().Play("gk_throw_up");
              goalkeeper.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.PASS_HAND);
            }
            if (scoredbylocal) {
              Ball.owner = GoalKeeper_Opponent;
              Ball.GetComponent<Rigidbody>().isKinematic = true;
              GoalKeeper_Opponent.GetComponent<Animation>().Play("gk_throw_up");
              GoalKeeper_Opponent.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.PASS_HAND);
            }
            // Cleared after use, so the next goal starts from a clean pair of flags.
            scoredbylocal = false;
            scoredbyvisiting = false;
          }
          state = InGameState.KICK_OFF;
          break;
      }
    }
  }

  /// <summary>
  /// Restores both team shields to unit scale.
  /// </summary>
  private void finishShieldTween(){
    spriteShieldLocal.gameObject.transform.localScale = new Vector3(1,1,1);
    spriteShieldVisit.gameObject.transform.localScale = new Vector3(1,1,1);
  }


  /// <summary>
  /// Returns the closest selectable player, or null if none qualifies. Distance is measured in the
  /// ball's local space, so the ball's scale affects it. Players 1000 or more local units away are
  /// never picked.
  /// </summary>
  private GameObject SearchPlayerNearBall(List<GameObject> arrayPlayers) {
    GameObject theOne = null;
    float dist = 1000;
    foreach (GameObject go in arrayPlayers) {
      if (go.GetComponent<Player>().temporallyUnselectable == false) {
        Vector3 ballToPlayer = Ball.transform.InverseTransformPoint(go.transform.position);
        float distanceToPlayer = ballToPlayer.magnitude;
        if (distanceToPlayer < dist) {
          dist = distanceToPlayer;
          theOne = go;
        }
      }
    }
    return theOne;
  }
  /// <summary>
  /// Moves every player of the given type to a random x and z inside the world bounds of the corner
  /// area box, keeping each player's own height.
  /// </summary>
  private void PutPlayersInCornerArea(List<GameObject> arrayPlayers, Player.TypePlayer type) {
    foreach(GameObject go in arrayPlayers) {
      if (go.GetComponent<Player>().type == type) {
        float minX = areaCorner.GetComponent<BoxCollider>().bounds.min.x;
        float maxX = areaCorner.GetComponent<BoxCollider>().bounds.max.x;
        float minZ = areaCorner.GetComponent<BoxCollider>().bounds.min.z;
        float maxZ = areaCorner.GetComponent<BoxCollider>().bounds.max.z;
        float x = UnityEngine.Random.Range(minX, maxX);
        float z = UnityEngine.Random.Range(minZ, maxZ);
        go.transform.position = new Vector3(x, go.transform.position.y, z);
      }
    }
  }

  /// <summary>
  /// Loads the Teams/_team XML. It assumes ChildNodes[1] is the root element, that is, that an XML
  /// declaration comes first. Colour i tints material i, and each material also gets the numbered
  /// detail texture.
  /// </summary>
  public void SetTeamColorsToPlayer(GameObject _player, string _team,string number) {
    TextAsset _asset = Resources.Load("Teams/" + _team) as TextAsset;
    
    XmlDocument xmlfile = new XmlDocument();
    xmlfile.Load(new StringReader(_asset.text));

    Color[] colorTeam = new Color[8];
    int i=0;

    XmlNodeList listOfColors = xmlfile.ChildNodes[1].SelectSingleNode("colors").ChildNodes;
    foreach(XmlNode node in listOfColors){
      float red   = float.Parse(node.Attributes["red"].Value);
      float green = float.Parse(node.Attributes["green"].Value);
      float blue  = float.Parse(node.Attributes["blue"].Value);
      
      // Attributes are 0–255 channel values; for example, red 255, green 128 and blue 0 give (1,
      // 0.502, 0).
      colorTeam[i] = new Color(red/255,green/255,blue/255);
      i++;
    }

    Texture aux = Resources.Load("Textures/Numbers/" + number) as Texture2D; //#2
    Material[] materials = _player.GetComponentInChildren<SkinnedMeshRenderer>().materials;
    int j=0;
    foreach(Material m in materials){
      m.SetColor("_Color",colorTeam[j]);
      m.SetColor("_UnlitColor",colorTeam[j]);
      m.SetTexture("_DetailMaskTex",aux);
      j++;
    }
  }

  /// <summary>
  /// Parses both team files the same way: colours first, then players. A missing Local or Visit key
  /// falls back to the EEUU or Germany resource instead of the passed names.
  /// </summary>
  private void LoadTeams(string _localTeam,string _visitTeam){
    //No hay equips seleccionats
    TextAsset asset;
    if(!PlayerPrefs.HasKey("Local")){
     asset = Resources.Load("Teams/EEUU") as TextAsset;
    } else {
      asset = Resources.Load("Teams/" + _localTeam) as TextAsset;
    }

    XmlDocument xmlfile = new XmlDocument();
    xmlfile.Load(new StringReader(asset.text));

    XmlNodeList listOfPlayers  = xmlfile.ChildNodes[1].SelectSingleNode("players").ChildNodes;
    int counter =0;

    XmlNodeList listOfColors  = xmlfile.ChildNodes[1].SelectSingleNode("colors").ChildNodes;
    

    foreach(XmlNode node in listOfColors){
      float red   = float.Parse(node.Attributes["red"].Value);
      float green = float.Parse(node.Attributes["green"].Value);
      float blue  = float.Parse(node.Attributes["blue"].Value);
      
      colorsTeamLocal[counter] = new Color(red/255,green/255,blue/255);
      counter++;
    }

    counter =0;
    // Player node k is applied to playersLocal[k-1]; the first node only advances the counter.
    foreach(XmlNode node in listOfPlayers){
      string name = node.Attributes["name"].Value;
      string skin = node.Attributes["skin"].Value;
      float speed = float.Parse(node.Attributes["speed"].Value);
      string type = node.Attributes["type"].Value;
      GameObject player = null;
      ChoosePlayerSingle(counter,name,skin,type,ref player);
      // The speed of the first player node is parsed but not stored.
      if (counter != 0) {
        playersLocal[counter-1].GetComponent<Player>().Speed = speed;
      }
      counter++;
    }
    
    if(!PlayerPrefs.HasKey("Visit")){
       asset = Resources.Load("Teams/Germany") as TextAsset;
     } else {
       asset = Resources.Load("Teams/" + _visitTeam) as TextAsset;
     }

    xmlfile = new XmlDocument();
    xmlfile.Load(new StringReader(asset.text));

    listOfPlayers  = xmlfile.ChildNodes[1].SelectSingleNode("players").ChildNodes;
    counter =0;

    listOfColors  = xmlfile.ChildNodes[1].SelectSingleNode("colors").ChildNodes;
    
    foreach(XmlNode node in listOfColors){
      float red   = float.Parse(node.Attributes["red"].Value);
      float green = float.Parse(node.Attributes["green"].Value);
      float blue  = float.Parse(node.Attributes["blue"].Value);
      
      colorsTeamVisit[counter] = new Color(red/255,green/255,blue/255);
      counter++;
    }

    counter =0;
    // Same mapping as the local loop, but into playersVisit with the visiting colours.
    foreach(XmlNode node in listOfPlayers){
      string name = node.Attributes["name"].Value;
      string skin = node.Attributes["skin"].Value;
      float speed = float.Parse(node.Attributes["speed"].Value);
      string type = node.Attributes["type"].Value;
      
      GameObject player = null;
      ChooseOponentSingle(counter,name,skin,type,ref player);
      if (counter != 0) {
        playersVisit[counter-1].Speed = speed;
      }
      counter++;
    }
  }

  /// <summary>
  /// Switches the first two materials to the built-in Specular shader, with light grey base, white
  /// specular and zero shininess.
  /// </summary>
  private void ChangeMaterialMacOX(GameObject _go){
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].shader = Shader.Find ("Specular");
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].shader = Shader.Find ("Specular");

    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_Color",new Color(0.8f,0.8f,0.8f));
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_SpecColor",new Color(1,1,1));
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetFloat("_Shininess",0);

    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_Color",new Color(0.8f,0.8f,0.8f));
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_SpecColor",new Color(1,1,1));
    _go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetFloat("_Shininess",0);  
  }
  /// <summary>
  /// Index 0 does nothing. A type string other than Striker, Middler or Defender leaves the
  /// existing type, and the player argument is never assigned.
  /// </summary>
  private void ChoosePlayerSingle(int i,string name, string skin,string type,ref GameObject player) {

    if (i != 0) {
      Texture aux = Resources.Load("Textures/Numbers/" + skin) as Texture2D; //#2
      Material[] materials = playersLocal[i-1].gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials;
      int j=0;
      foreach(Material m in materials){
        m.SetColor("_Color",colorsTeamLocal[j]);
        m.SetColor("_UnlitColor",colorsTeamLocal[j]);
        m.SetTexture("_DetailMaskTex",aux);
        j++;
      }
      if (type == "Striker") {
        playersLocal[i-1].type = Player.TypePlayer.ATTACKER;
      }
      if (type == "Middler") {
        playersLocal[i-1].type = Player.TypePlayer.MIDDLER;
      }
      if (type == "Defender") {
        playersLocal[i-1].type = Player.TypePlayer.DEFENDER;
      }
      playersLocal[i-1].Name = name;
    }
  }

  /// <summary>
  /// Visiting-side version of ChoosePlayerSingle, with the same index-0 skip and the same type
  /// strings.
  /// </summary>
  private void ChooseOponentSingle(int i,string name, string skin, string type,ref GameObject player){
    if(i!=0){
      Texture aux = Resources.Load("Textures/Numbers/" + skin) as Texture2D; //#2
      Material[] materials = playersVisit[i-1].gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials;
      int j=0;
      foreach(Material m in materials){
        m.SetColor("_Color",colorsTeamVisit[j]);
        m.SetColor("_UnlitColor",colorsTeamVisit[j]);
        m.SetTexture("_DetailMaskTex",aux);
        j++;
      }
      if (type == "Striker") {
        playersVisit[i-1].type = Player.TypePlayer.ATTACKER;
      }
      if (type == "Middler") {
        playersVisit[i-1].type = Player.TypePlayer.MIDDLER;
      }
      if (type == "Defender") {
        playersVisit[i-1].type = Player.TypePlayer.DEFENDER;
      }
      playersVisit[i-1].Name = name;
    }
  }
}
