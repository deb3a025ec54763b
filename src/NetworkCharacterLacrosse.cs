/*
 * Keeps player characters in step over Photon: the writing side sends position and rotation only
 * for players on the local team, and the receiving side stores a pose only for players on the
 * other team. Update then eases those players toward the stored pose and snaps their hitbox to it,
 * unless SetSync(false) has paused it.
 */
using UnityEngine;

public class NetworkCharacterLacrosse : Photon.MonoBehaviour
{
    // Variables
    Vector3 trueLoc;
    Quaternion trueRot;
    Vector3 trueVelo;
    Rigidbody rBody;
    

    Vector3 syncEndPosition = Vector3.zero;
    Vector3 syncStartPosition = Vector3.zero;

    public PhotonView pv;


    private bool recievedData = false;

    mPlayerControl pControl;

    bool isInTackle = false;

    double last_Packet_Time = 0;
    double last_Packe_Delay = 0;

    public CapsuleCollider player_Hitbox;

    bool sync = true;
    void Awake()
    {
        pv = GetComponent<PhotonView>();
        rBody = GetComponent<Rigidbody>();
        pControl = GetComponent<mPlayerControl>();

        last_Packet_Time = PhotonNetwork.time;
    }

    float syncTime = 0f;
    float sync_Speed = 15f;

    public void SetSync(bool b)
    {
        sync = b;
        syncStartPosition = syncEndPosition =  transform.position;
    }

   public Vector3 getTruePosition()
    {
        return trueLoc;
    }

    public void UpdateNetworkView()
    {
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        
            // Sending data
            if (stream.isWriting)
            {
      

                // Send and receive each move position then rotation, so the stream stays aligned.
                if (pControl.teamID == mArenaController.instance.mTeamID)
                {
                    stream.SendNext(transform.position);
                    stream.SendNext(transform.rotation);
                }
                
            }
            // Recieving data
            else
            {
                if (pControl.teamID != mArenaController.instance.mTeamID)
                {
                    trueLoc = (Vector3)stream.ReceiveNext();

                    trueRot = (Quaternion)stream.ReceiveNext();

                    recievedData = true;

                    // Gap between the last two received packets in Photon time: packets at 10.00
                    // and 10.10 give 0.1.
                    last_Packe_Delay = PhotonNetwork.time - last_Packet_Time;

                    last_Packet_Time = PhotonNetwork.time;
                }
            }
    }

    void Update()
    {
        if (!sync)
            return;

        // recievedData stays false until the first packet arrives, so the character keeps its
        // spawn pose until then.
        if (pControl.teamID != mArenaController.instance.mTeamID && recievedData)
        {
    
               
            // With sync_Speed 15 at 60 fps the factor is about 0.25, so each frame closes a
            // quarter of the gap; frames over 1/15 s snap, since Lerp clamps the factor at 1.
            transform.position = Vector3.Lerp(transform.position, trueLoc , sync_Speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, trueRot, sync_Speed * Time.deltaTime);

            
            // The hitbox takes the received pose directly, not the eased one, so collisions use
            // the latest network pose.
            player_Hitbox.transform.position = trueLoc;
            player_Hitbox.transform.rotation = trueRot;
        }
    }
}
