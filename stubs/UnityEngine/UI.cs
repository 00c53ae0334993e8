// Stand-in of Unity's UI and networking modules, not Unity itself: the members that the game's
// scripts use. The UI draws nothing; UnityWebRequest hands on to HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = string.Empty;
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>A GET of url; error stays null on success.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient http = new HttpClient();
        public string url;
        public DownloadHandler downloadHandler;
        public string error;

        public UnityWebRequest(string url) { this.url = url; }

        public AsyncOperation SendWebRequest() => new AsyncOperation { task = Get() };

        async Task Get()
        {
            try
            {
                HttpResponseMessage response = await http.GetAsync(url);
                string body = await response.Content.ReadAsStringAsync();
                if (downloadHandler != null) downloadHandler.text = body;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }
}
