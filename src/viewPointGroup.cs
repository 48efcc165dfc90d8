/*
 * Drives a four-dot page indicator. setViewNum paints the dot for the given view full white and
 * the other three half grey, all fully opaque. Awake publishes the last awakened component through
 * the static Instance.
 */
using UnityEngine;

public class viewPointGroup : MonoBehaviour
{
  public GameObject Point1;
  public GameObject Point2;
  public GameObject Point3;
  public GameObject Point4;

  public static viewPointGroup Instance = null;
  private void Awake()
  {

    Instance = this;
  }

  void Start()
  {

  }

  public void setViewNum(int num)
  {
    // Only 1 to 4 are handled; any other number leaves every colour as it was.
    switch (num)
    {
      case 1:
        // Each case looks up the UISprite on all four points, so every point object must carry
        // one. The value 1.0 marks the current view, and 0.5 on each colour channel dims the
        // others.
        Point1.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        break;
      case 2:
        Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point2.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        break;
      case 3:
        Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point3.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Point4.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        break;
      case 4:
        Point1.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point2.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point3.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        Point4.gameObject.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        break;
      default: break;
    }
  }


  void Update()
  {

  }

}
