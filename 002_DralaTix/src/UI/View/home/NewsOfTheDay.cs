/*
 * Lays out one news item inside a scroll view. Construct decodes the NewsObject JSON into the
 * text, an optional image and an optional hidden answer, then lays everything out, and Update
 * repeats the layout whenever the canvas size changes. The layout runs one frame later in a
 * coroutine and depends on screen shape. In landscape the image and text sit side by side and
 * scroll horizontally; in portrait the image, text and answer button stack and scroll vertically.
 * Pressing the answer button appends the answer to the text and lays out again, scrolled to the
 * end.
 */
namespace DralaTix.UI.View.home
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using DralaTix.Core;
    using DralaTix.Misc;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class NewsOfTheDay : MonoBehaviour
    {
        //+++References
        public RectTransform RectT;
        public ScrollRect ScrollRect;
        public RectTransform Content;
        public Image Image;
        public TextMeshProUGUI Text;
        public Button Button_Answer;
        public string Answer;
        //+++Vars
        private Vector2 pastScreenSize;
        /// <summary>
        /// Canvas rect cached by Construct. Update compares its size with pastScreenSize each frame
        /// to detect a rotation or resize.
        /// </summary>
        private RectTransform canvasRectT;


        public Vector2 Size
        {
            get
            {
                return new Vector2(RectT.rect.width, RectT.rect.height);
            }
        }

        /// <summary>
        /// Image presence comes from the Image object's active state, which Construct turns off
        /// when the news has no image bytes.
        /// </summary>
        private bool HasImage
        {
            get
            {
                return Image.gameObject.activeSelf;
            }
        }
        private bool HasAnswer
        {
            get
            {
                if(Answer == null || Answer == string.Empty)
                {
                    return false;
                }
                return true;
            }
        }


        public void Construct(string jsonObject)
        {
            canvasRectT = CoreManager.Inst.UIMGR.RectT_Canvas;
            // The canvas size is recorded before the first Update so that Update does not treat
            // the starting size as a change.
            pastScreenSize = new Vector2(canvasRectT.rect.width, canvasRectT.rect.height);

            NewsObject newsOfTheDay = NewsObject.CreateFromJsonObject(jsonObject);
            this.Text.text = newsOfTheDay.Text;
            if(newsOfTheDay.HasImage())
            {
                Texture2D tex2D = new Texture2D(newsOfTheDay.Width, newsOfTheDay.Height);
                tex2D.LoadImage(newsOfTheDay.Bytes_Texture2D);
                // Unlike NewsCreator, this sprite's pivot is at its top centre.
                this.Image.sprite = Sprite.Create(tex2D, new Rect(0, 0, newsOfTheDay.Width, newsOfTheDay.Height), new Vector2(0.5f, 1));
            }
            else
            {
                this.Image.gameObject.SetActive(false);
            }

            if(newsOfTheDay.HasAnswer())
            {
                this.Answer = newsOfTheDay.AnswerText;
            }
            else
            {
                this.Button_Answer.gameObject.SetActive(false);
            }

            // Enabling the component lets Update run and lets UpdatePositions pass its enabled
            // check.
            this.enabled = true;
            this.UpdatePositions(true);
        }
        //========================================================
        // In game
        //========================================================
        private void Update()
        {
            // Any size change lays out again from the top-left, which resets the scroll position.
            if(pastScreenSize != new Vector2(canvasRectT.rect.width, canvasRectT.rect.height))
            {
                this.UpdatePositions(true);                
            }
            pastScreenSize = new Vector2(canvasRectT.rect.width, canvasRectT.rect.height);
        }

        /// <summary> If I make scripting changes while runtime, that affect UpdatePositions(), use this. </summary>
        public void UpdatePositions(bool startFromTopLeft)
        {
            // Nothing is laid out while the component is disabled, so calls made in that state do
            // nothing.
            if(!this.enabled)
            {
                return;
            }
            StartCoroutine(this.Coro_UpdatePositions(startFromTopLeft));            
        }

        private IEnumerator Coro_UpdatePositions(bool startFromTopLeft)
        {
            // Measuring starts one frame later, after Unity has processed pending UI changes such
            // as text set just before.
            yield return null;

            int border = 10;

            // Landscape means the screen is wider than tall. A square screen takes the portrait
            // branch.
            if(Screen.width > Screen.height)
            {                
                ScrollRect.vertical = false;
                ScrollRect.horizontal = true;
                Text.fontSize = 36f;
                Text.enableAutoSizing = true;
                float curPosX = 10;
                if(HasImage)
                {
                    
                    // The image fills the panel height minus the borders and shrinks to fit the
                    // width if needed, keeping its aspect. A 400×200 texture gives a ratio of 0.5;
                    // in a 1000×300 panel maxHeight is 280, so the width is 560, which fits under
                    // 980.
                    float heightRatio = (float)this.Image.sprite.texture.height / (float)Image.sprite.texture.width;
                    float maxWidth = this.Size.x - border * 2;
                    float maxHeight = this.Size.y - border * 2;                    

                    float width = maxHeight / heightRatio;
                    float height = maxHeight;
                    if(width > maxWidth)
                    {
                        width = maxWidth;
                        height = width * heightRatio;
                    }

                    this.Image.rectTransform.SetSize(width, height);
                    this.Image.rectTransform.anchoredPosition = new Vector2(border, 0);
                    // The text starts 10 units right of the image's right edge.
                    curPosX = this.Image.rectTransform.GetPosRightAnchored() + 10;
                }

                // The text column is at least 750 wide and widens to fill any spare room. With
                // curPosX 580 and a panel width of 1500, 580 + 750 = 1330 < 1500, so the width
                // becomes 920. Content width covers image and text, so narrower panels scroll
                // sideways.
                float textRectWidth = 750f;
                if(curPosX + textRectWidth < RectT.rect.width)
                {
                    textRectWidth = RectT.rect.width - curPosX;
                }
                Content.SetWidth(curPosX + textRectWidth);
                Text.rectTransform.anchoredPosition = new Vector2(curPosX, -border);
                Text.rectTransform.SetWidth(textRectWidth);
                Text.rectTransform.SetHeight(RectT.rect.height - border*2);                


                 //- Answer.
                if(Button_Answer.gameObject.activeSelf)
                {
                    // The answer button is placed in the text column at x curPosX, y 10. The text
                    // height is reduced by the button height plus one border to make room for it.
                    RectTransform rectButton = Button_Answer.GetComponent<RectTransform>();
                    rectButton.anchoredPosition = new Vector2(curPosX, 10);
                    Button_Answer.GetComponent<RectTransform>().SetWidth(textRectWidth);
                    Text.rectTransform.SetHeight(Text.rectTransform.rect.height - border - rectButton.rect.height);
                }

                // From the top-left the view shows the start. Otherwise the content is offset by
                // how much wider it is than the panel, which reaches its far end, as after an
                // answer is revealed.
                if(startFromTopLeft)
                {
                    this.Content.SetPosXAnchor(0);
                }
                else
                {
                    this.Content.SetPosXAnchor(Content.rect.width - RectT.rect.width);
                }
            }
            else
            {                
                ScrollRect.vertical = true;
                ScrollRect.horizontal = false;
                // Autosizing is off here, so the text stays at size 36 and its measured height
                // below decides how far the content scrolls.
                Text.enableAutoSizing = false;
                Text.fontSize = 36f;

                float curPosY = 10;
                if(HasImage)
                {
                    // The image fills the width minus the borders, capped by the height. A 400×200
                    // texture gives a ratio of 2; in a 600×900 panel a width of 580 gives a height
                    // of 290, under the 880 limit.
                    float widthRatio = (float)this.Image.sprite.texture.width / (float)Image.sprite.texture.height;
                    float maxWidth = this.Size.x - border * 2;
                    float maxHeight = this.Size.y - border * 2;
                    
                    float width = maxWidth;
                    float height = maxWidth / widthRatio;
                    if(height > maxHeight)
                    {
                        height = maxHeight;
                        width = height * widthRatio;
                    }

                    this.Image.rectTransform.SetSize(width, height);
                    this.Image.rectTransform.anchoredPosition = new Vector2(0, -border);
                    curPosY = Mathf.Abs(this.Image.rectTransform.GetPosBotAnchored()) + 10;
                }

                this.Text.rectTransform.anchoredPosition = new Vector2(0, -curPosY);
                // The text's measured height, not its rect, decides where the next element goes.
                float textHeight = Text.GetTextRectSize().y;
                curPosY = Mathf.Abs(this.Text.rectTransform.anchoredPosition.y) + textHeight + 10;

                if(this.Button_Answer.gameObject.activeSelf)
                {
                    this.Button_Answer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -curPosY);
                    curPosY += this.Button_Answer.GetComponent<RectTransform>().rect.height + 10;
                }

                // The content is never shorter than the panel, so short news still fills it.
                this.Content.SetHeight(Mathf.Max(curPosY, RectT.rect.height));

                // Same choice as in landscape, on the vertical axis.
                if(startFromTopLeft)
                {
                    this.Content.SetPosYAnchor(0);
                }
                else
                {
                    this.Content.SetPosYAnchor(Content.rect.height - RectT.rect.height);
                }
            }
        }

        public void Click_AnswerButton()
        {
            // The button is hidden before the relayout so no room is kept for it. The relayout
            // does not start from the top-left, so the view moves to the end where the appended
            // answer is.
            this.Button_Answer.gameObject.SetActive(false);
            this.Text.text += "\n\nAnswer: " + this.Answer;
            this.UpdatePositions(false);
        }
    }
}
