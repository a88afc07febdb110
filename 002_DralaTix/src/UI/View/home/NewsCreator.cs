/*
 * Authors the news item and checks the server's copy. Pressing 1 serializes the current image,
 * text and answer into NewsObject JSON, writes it to a file under Application.dataPath and keeps
 * it in x. Pressing 2 fetches the server's home news, logs whether it matches x and loads it into
 * the same widgets. NewsObject is the JSON shape that NewsOfTheDay also reads.
 */
namespace DralaTix.UI.View.home
{
    using Newtonsoft.Json;
    using System.IO;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class NewsCreator : MonoBehaviour
    {
        public Image Image;
        public TextMeshProUGUI Text;
        public TextMeshProUGUI Answer;
        /// <summary>
        /// JSON from the last key-1 press, compared with the server copy on key 2. It stays empty
        /// until key 1 is pressed.
        /// </summary>
        private string x = string.Empty;
        void Update()
        {
            string path = Application.dataPath + "/DralaTix/UI/Controllers and Views/Home/View/NewsCreator/NewsJsonObject.txt";
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                NewsObject newsObj;
                // Without a sprite the object has no image bytes and a zero size, which HasImage
                // later reads as no image.
                if(Image.sprite == null) newsObj = new NewsObject(null, 0, 0, Text.text, Answer.text);
                else newsObj = new NewsObject(Image.sprite.texture.EncodeToJPG(), Image.sprite.texture.width, Image.sprite.texture.height, Text.text, Answer.text);
                var jsonValue = JsonConvert.SerializeObject(newsObj);
                x = jsonValue;
                // File.CreateText replaces any existing file at this path.
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.Write(jsonValue);
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                DralaTix.Core.NetManager.Misc.GetHomeNews((homeNews) =>
                {
                    Debug.Log("IsX the same: " + (x == homeNews.JsonObject));
                    Debug.Log("x.Length: " + x.Length);
                    Debug.Log("json.Length: " + homeNews.JsonObject.Length);

                    

                    NewsObject newsOfTheDay = JsonConvert.DeserializeObject<NewsObject>(homeNews.JsonObject);
                    if (newsOfTheDay.HasImage())
                    {
                        // LoadImage resizes the texture to the decoded image, so the width and
                        // height here only give its starting size.
                        Texture2D tex2D = new Texture2D(newsOfTheDay.Width, newsOfTheDay.Height);
                        tex2D.LoadImage(newsOfTheDay.Bytes_Texture2D);
                        this.Image.sprite = Sprite.Create(tex2D, new Rect(0, 0, newsOfTheDay.Width, newsOfTheDay.Height), new Vector2(0.5f, 0.5f));
                    }

                    this.Text.text = newsOfTheDay.Text;
                    this.Answer.text = newsOfTheDay.AnswerText;
                });

            }
        }
    }

    public class NewsObject
    {
        /// <summary>
        /// Json.NET writes this byte array as a base64 string.
        /// </summary>
        public byte[] Bytes_Texture2D;
        public int Width;
        public int Height;
        public string Text;
        public string AnswerText;

        /// <summary>
        /// With no parameterless constructor, Json.NET matches JSON property names to these
        /// parameters when deserializing.
        /// </summary>
        public NewsObject(byte[] bytes_Texture2D, int width, int height, string text, string answerText)
        {
            this.Bytes_Texture2D = bytes_Texture2D;
            this.Width = width;
            this.Height = height;
            this.Text = text;
            this.AnswerText = answerText;
        }
               
        /// <summary> Returns null or an instance of newsOfTodayObject.</summary>
        public static NewsObject CreateFromJsonObject(string jsonObject)
        {            
            // Json.NET throws on malformed JSON.
            return JsonConvert.DeserializeObject<NewsObject>(jsonObject);            
        }

        public string ToJsonObject()
        {
            return JsonConvert.SerializeObject(this);
        }

        public bool HasImage()
        {
            // Only the bytes are checked; Width and Height are not.
            return Bytes_Texture2D != null;
        }

        public bool HasAnswer()
        {
            // Whitespace-only text still counts as an answer.
            if(this.AnswerText == null || this.AnswerText == string.Empty)
            {
                return false;
            }
            return true;
        }
    }
}
