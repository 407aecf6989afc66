using UnityEngine;
using Parse;
using System.Threading.Tasks;

public class versionLoad : MonoBehaviour
{
    // 앱 버전을 조종합니다.

    public static int app_version; // 불러온 버젼
    public static int initializeIndex; // google connect에서 이미 초기 설정을 했는지 아닌지
    static System.Action<Task<ParseObject>> db;


    void Awake()
    {
        DontDestroyOnLoad(gameObject);

    }



    void Start()
    {
        // Without network, return before counting, so a later Start can still fetch.
        if(!googlePlayManager.instance.networkCheck())
        { 
            return;
        }

        // Fetch only once per app run, unless the fetch fails.
        if (initializeIndex > 0) { return; }

        ParseQuery<ParseObject> query = ParseObject.GetQuery("updateGuide");
        // app_version keeps its previous value until this asynchronous fetch completes.
        query.GetAsync("VhwlxXGYNu").ContinueWith(t =>
        {
            // A failed fetch is observed here and uncounted, so a later Start can fetch again.
            if (t.Exception != null) { initializeIndex -= 1; return; }
            ParseObject update = t.Result;
            app_version = update.Get<int>("version");
        });
        initializeIndex += 1;
    }

    public static void playerUpdate()
    {
        ParseObject userConnection = new ParseObject("UserConnection");
        userConnection["playerID"] = SA_Singleton<GooglePlayManager>.Instance.player.playerId;
        userConnection.SaveAsync();
    }
}
