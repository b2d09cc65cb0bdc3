// Stand-in for the NGUI UI toolkit: type skeleton.
using UnityEngine;
public class UIRect : MonoBehaviour { }
public class UIWidget : UIRect { }
public class UILabel : UIWidget { }
public class UISprite : UIWidget { }
public class UITexture : UIWidget { }
public class UIButtonColor : MonoBehaviour { }
public class UIButton : UIButtonColor { }
public class UIToggle : MonoBehaviour { }
public class UISlider : MonoBehaviour { }
public class UIInput : MonoBehaviour { }
public class UIGrid : MonoBehaviour { }
public class UIPopupList : MonoBehaviour { }
public class UIAtlas : MonoBehaviour { }
public class UIScrollView : MonoBehaviour { }
public class UIEventListener : MonoBehaviour { }
public class UIKeyNavigation : MonoBehaviour { }
public class UICenterOnChild : MonoBehaviour { }
public abstract class UITweener : MonoBehaviour { }
public class TweenScale : UITweener { }
public class TweenAlpha : UITweener { }
public class TweenPosition : UITweener { }
public class TweenHeight : UITweener { }
public class TweenWidth : UITweener { }
public class TweenTransform : UITweener { }
