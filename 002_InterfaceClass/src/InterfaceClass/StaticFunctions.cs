/*
 * Shared UI helpers. They turn a file-time string into a short date text and load sprites from
 * Resources, either as textures or as image bytes. They also set an InputField's content and
 * keyboard types from a name, wrap text in rich-text color or size tags, and split a string into a
 * letter part and a number part. The methods are static and share no state besides the
 * otherNumberStr character set used by the splitter.
 */
using Algorithm;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace InterfaceClass
{
    public static class StaticFunctions
    {
        public static string getTimeStr(string str)
        {
            // str must be a Windows file-time tick count; FromFileTime converts it to local time.
            // Parts are not zero-padded, so a time of 9 hours 5 minutes prints as "9:5".
            long timeInt = long.Parse(str);
            DateTime date = DateTime.FromFileTime(timeInt);
            string outString = date.Year + "." + date.Month + "." + date.Day + " " + date.Hour + ":" + date.Minute;
            return outString;
        }
        public static Sprite getSpriteInResources(string url)
        {
            // The asset at url must exist and be a texture. The sprite covers the whole texture
            // with a centred pivot.
            Texture2D texture2d = (Texture2D)Resources.Load(url);
            Sprite spriteImage = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
            return spriteImage;

        }
        public static void setInputType(InputField input, string value)
        {
            switch (value)
            {
                case "DecimalNumber":
                    {
                        input.contentType = InputField.ContentType.DecimalNumber;
                        // The decimal mode gets a keyboard with punctuation so that the decimal
                        // point can be typed.
                        input.keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
                        break;
                    }
                case "IntegerNumber":
                    {
                        input.contentType = InputField.ContentType.IntegerNumber;
                        input.keyboardType = TouchScreenKeyboardType.NumberPad;
                        break;
                    }
                case "NoInput":
                    {
                        // NoInput keeps the keyboard type as it was and only hides the mobile
                        // input field.
                        input.contentType = InputField.ContentType.Standard;
                        input.shouldHideMobileInput = true;
                        break;
                    }
                default:
                    {
                        input.contentType = InputField.ContentType.Standard;
                        input.keyboardType = TouchScreenKeyboardType.Default;
                        break;
                    }
            }
        }
        public static string alertStr(string value)
        {
            // Wraps the text in a Unity rich-text color tag; it only renders as colored where rich
            // text is enabled.
            return "<color=#ff0000ff>" + value + "</color>";
        }


        public static string smallTextSize(string str,float size=30f)
        {
            // Spaces are added inside the tag; for example, ("ab", 30) gives "<size=30> ab
            // </size>".
            return "<size="+size+"> "+str+" </size>";
        }
        //分割符号分离出的单位字符
        public static string otherNumberStr = "x×.abc";
        /// <summary>
        /// Returns [letters, numbers]. Digits and characters from otherNumberStr go to index 1 and
        /// everything else to index 0, keeping order; for example, "H200x100" gives "H" and
        /// "200x100". A part that receives no characters stays null.
        /// </summary>
        public static string[] separateStrsIntoCharAndNum(string str)
        {
            string[] results = new string[2];
            for(int i=0;i<str.Length;i++)
            {
                int value = 0;
                if(int.TryParse(str[i].ToString(),out value))
                {
                    results[1] += value.ToString();
                }
                else if(otherNumberStr.Contains(str[i]))
                {
                    results[1] += str[i];
                }
                else
                {
                    results[0] += str[i];
                }
            }
            return results;
        }
        public static Sprite convertBytesToSprite(string url, ImageStyle imageStyle)
        {
            //读取图片
            TextAsset binAsset = Resources.Load(url) as TextAsset;
            Texture2D tex = null;
            switch (imageStyle)
            {
                case ImageStyle.GameImage1:
                    {
                        tex = new Texture2D(1060, 869);
                        break;
                    }
                case ImageStyle.GameImage2:
                    {
                        tex = new Texture2D(1060, 1304);
                        break;
                    }
                case ImageStyle.GameImage3:
                    {
                        tex = new Texture2D(1060, 1736);
                        break;
                    }
                case ImageStyle.HelpImage:
                    {
                        tex = new Texture2D(635, 700);
                        break;
                    }
            }
            // LoadImage decodes the bytes and resizes tex to the decoded image's own size, so the
            // sprite rect uses the dimensions after loading.
            ImageConversion.LoadImage(tex, binAsset.bytes);
            Sprite spriteImage = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return spriteImage;
        }
    }


}
