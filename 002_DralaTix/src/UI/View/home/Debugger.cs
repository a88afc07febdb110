/*
 * Test hook. Pressing Space serializes a NewsObject built from Sprite's texture and passes it to
 * the home view with a non-empty error, so SetNewsOfTheDay takes its error branch and ignores the
 * JSON.
 */
namespace DralaTix.UI.View.home
{
    using DralaTix.UI.View;
    using Newtonsoft.Json;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class Debugger : MonoBehaviour
    {
        public Home view_Home;
        public Sprite Sprite;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                NewsObject newsObj = new NewsObject(Sprite.texture.EncodeToJPG(), Sprite.texture.width, Sprite.texture.height, "Damitdasdas dasd adasddasodkasda aodksa okasdoas kasd oaskdasoadkdas aksddas ksaoda skoasd koasd ka", "grr");
                string json = JsonConvert.SerializeObject(newsObj);
                view_Home.SetNewsOfTheDay("Damit", json);
            }
        }
    }
}
