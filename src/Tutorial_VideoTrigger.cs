/*
 * Shows a tutorial video when the player enters the trigger, queuing videos in a list shared by
 * all instances. On entry, the video object is added, the close handler is subscribed, and the
 * video is activated only if no queued video is playing. When the video reaches its end, the close
 * clip plays, the object leaves the list and is destroyed after 1 second, and after 600 ms the
 * next queued video is activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using System.Threading.Tasks;


public class Tutorial_VideoTrigger : MonoBehaviour
{
    #region ■Varuable
    public GameObject videoObj;
    VideoPlayer videoPlayer;

    static List<GameObject> videoList;
    [SerializeField]
    AnimationClip open;
    [SerializeField]
    AnimationClip close;
    Animation anim;

    #endregion

    void Start()
    {
        anim = videoObj.GetComponent<Animation>();
        videoPlayer = videoObj.GetComponent<VideoPlayer>();
        videoObj.SetActive(false);
        // Each instance's Start assigns a new list to the shared static field, so all instances
        // use the list created by the last Start.
        videoList = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        //トリガー進入時
        if(other.CompareTag("Player"))
        {
            videoList.Add(videoObj);
            Debug.Log(videoList[0].name);
            videoPlayer.loopPointReached += LoopPointReached;

            foreach(GameObject each in videoList)
            {
                if(each.GetComponent<VideoPlayer>().isPlaying)
                {
                    return;
                }
            }
            videoObj.SetActive(true);
        }
    }

    public void LoopPointReached(VideoPlayer vp)
    {
        CloseVideo();
    }
    
    async private void CloseVideo()
    {
        anim.Stop();
        anim.clip=close;
        anim.Play();
        videoList.Remove(videoObj);
        Destroy(videoObj,1.0f);
        
        // The await resumes on Unity's main thread, so the SetActive call below is made there.
        await Task.Delay(600);
        

        if(videoList.Count>0)
        {
            videoPlayer.loopPointReached += LoopPointReached;
            // The first queued object can belong to another trigger; activating it starts that
            // video.
            videoList[0].SetActive(true);
        }
    }
}
