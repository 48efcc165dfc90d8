// Stand-in for the canvas page: the browser page around the web build, with Facebook's JavaScript SDK; answers Application.ExternalCall.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public static class CanvasPage
{
    /// <summary>
    /// A page function the game calls. The Facebook ones go to the same service as the SDK stand-in (FB) and
    /// answer from a later frame, by SendMessage to the game's receiver, with the text the page passes.
    /// </summary>
    public static void Call(string function, object[] args)
    {
        if (function == "console.log")
        {
            // The console shows the text; the arguments that "%c" takes only style it.
            Console.WriteLine(((string)args[0]).Replace("%c", string.Empty));
            return;
        }
        Console.WriteLine("[Canvas page] " + function + "(" + string.Join(", ", args) + ")");
        const string helper = "FacebookJavaScriptSdkHelperObject";
        switch (function)
        {
            case "FBLogin":
                FB.Login(string.Empty, r => Answer(helper, "FacebookLoginCallback", r.Error != null ? Error(r) : Json.Serialize(new Dictionary<string, object>
                {
                    { "userID", FB.UserId }, { "accessToken", FB.AccessToken }, { "expiresIn", (long)(FB.AccessTokenExpiresAt - DateTime.UtcNow).TotalSeconds }
                })));
                break;
            case "FBAppRequest":
                FB.AppRequest((string)args[0], (string[])args[1], (List<object>)args[2], null, null, null, null, r => Answer(helper, "FacebookAppRequestCallback", Text(r)));
                break;
            case "FBFeed":
                FB.Feed((string)args[0], (string)args[1], (string)args[2], (string)args[3], (string)args[4], (string)args[5], null, null, null, (string)args[6], null,
                    r => Answer(helper, "FacebookFeedCallback", Text(r)));
                break;
            case "FBGetDeepLink":
                FB.GetDeepLink(r => Answer(helper, "FacebookDeepLinkCallback", r.Text));
                break;
            case "FBPay":
                FB.Canvas.Pay((string)args[0], "purchaseitem", 1, null, null, null, null, null, r => Answer("FacebookIAPHandler", "PaymentCallbackJS", Text(r)));
                break;
            default:
                Debug.LogError("[Canvas page] no function " + function);
                break;
        }
    }

    private static string Text(FBResult result)
    {
        return result.Error != null ? Error(result) : result.Text;
    }

    private static string Error(FBResult result)
    {
        return Json.Serialize(new Dictionary<string, object> { { "error", result.Error } });
    }

    private static void Answer(string objectName, string method, string text)
    {
        EngineLoop.AddTimer(null, null, EngineLoop.FrameTime, -1f, () =>
        {
            var receiver = GameObject.Find(objectName);
            if (receiver == null)
                Debug.LogError("[Canvas page] SendMessage: object " + objectName + " not found");
            else
                receiver.SendMessage(method, text);
        });
    }
}
