/*
 * Plays a prologue movie. Start first downloads the file to persistent storage if it is absent,
 * then plays it full screen if the file exists, and otherwise moves straight on. Moving on starts
 * character creation on first connect, or returns to the procedure's previous state.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GamePrologue : MonoBehaviour
{
    string moviePath = "Movie/pmo.mp4";
    bool isPlaying = false;
    
    Texture2D texBG;

    bool bMovieDownLoadComplete;

    void Awake()
    {
        texBG = Resources.Load("Data/Loader/UILoadiing_bg01") as Texture2D;
        // The UI manager stays hidden while the prologue runs.
        UIManager.Inst.gameObject.SetActive(false);
    }

    // Use this for initialization
    IEnumerator Start ()
    {
        yield return StartCoroutine(MovieDownload());
        if (File.Exists(Path.Combine(AssetBundleHelper.persistentDataPath, moviePath)))
        {
            bool result = PlayPrologue();
        }
        else
        {
            PreviousState();
        }
    }


    public bool PlayPrologue()
    {
        string path = Path.Combine(AssetBundleHelper.persistentDataPath, moviePath);
        // The result is kept so OnApplicationPause knows a movie was started.
        isPlaying = Handheld.PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

        return isPlaying;
    }
 
    IEnumerator MovieDownload()
    {
        string path = Path.Combine(AssetBundleHelper.persistentDataPath, moviePath);
        

        if(File.Exists(path) == false)
        {            
            string url = "http://movie-cdn.example/Movie/pmo.mp4";
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                string strFolderPath;

                strFolderPath = Path.GetDirectoryName(path);

                if (!Directory.Exists(strFolderPath))
                {
                    DirectoryInfo di = Directory.CreateDirectory(strFolderPath);
                }

                FileStream fStream = new FileStream(path, FileMode.CreateNew);
                BinaryWriter bw = new BinaryWriter(fStream);
                bw.Write(www.bytes);

                bw.Flush();
                bw.Close();
                fStream.Close();

                // Set on failure too, so the loading texture stops and Start can move on.
                bMovieDownLoadComplete = true;
            }
            else
            {
                Debug.LogWarning(www.error);
                bMovieDownLoadComplete = true;
            }
        }
    }
    

    void OnApplicationPause(bool pauseStatus)
    {
        if (isPlaying)
        {
            // Returning from a pause while the movie is flagged as playing is treated as the end
            // of the movie.
            if (!pauseStatus)
            {
                isPlaying = false;
                PreviousState();
            }
        }
    }

    void OnGUI()
    {
        Rate.ScaleGUI();

        if(bMovieDownLoadComplete == false)
        {
            //로딩화면 보여줌

            if (texBG)
            {
                GUI.DrawTexture(new Rect(0, 0, 1280, 720), texBG);
            }
        }
    }

    void PreviousState()
    {
        if (Managers.FamilyData.bFirstGameConnect == true)
        {
            UIManager.Inst.ngCreate.StartCreate(NGCreate.eCreateType.Prefer);
        }
        else
        {

            Component c = Managers.Procedure.SetState(Managers.Procedure.PreStateType);
        }
    }
}
