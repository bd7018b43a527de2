/*
 * Shows an integer as a row of sprite cells and removes itself once its animation ends. Start
 * loads green and red sprites from Resources if either set is empty, caches the animator state
 * hash, and builds the cells through SetupNumbers. Restart rebuilds the cells and replays that
 * state. Each digit 0–9 or Symbol code is an index into a sprite array. Update destroys the object
 * once the animator has left the cached state, but only when _destroySelf is set, which both
 * Initialize overloads do.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NumberEffect : MonoBehaviour
{
  [SerializeField]
  private RectTransform _numberRootTransform;
  [SerializeField]
  private RectTransform _numberExtraRootTransform;
  [SerializeField]
  private Animator _animator;
  [SerializeField]
  private bool _destroySelf;
  [SerializeField]
  private Sprite[] _greenSprites = new Sprite[0];
  [SerializeField]
  private Sprite[] _redSprites = new Sprite[0];
  [SerializeField]
  private Image _numberCellPrefab;
  [SerializeField]
  private Image _numberExCellPrefab;
  [SerializeField]
  private NumberEffect.NumColor _numColor;
  [SerializeField]
  private bool _miss;
  [SerializeField]
  private int _number;
  [SerializeField]
  private int _numberExtra;
  /// <summary>
  /// Hash of "Base Layer.NumberEffect", set in Start. It stays 0 when Start returns early because
  /// the cell prefab is missing.
  /// </summary>
  private int _stateNumberEffect;

  public enum NumColor
  {
    Green,
    Red,
  }

  /// <summary>
  /// Codes that follow the digits 0–9 as sprite-array indexes. SetupNumbers uses Miss and Plus
  /// directly, and SliceDigit emits Minus; Multi is not used here.
  /// </summary>
  private enum Symbol
  {
    Minus = 10,
    Miss = 11,
    Multi = 12,
    Plus = 13,
  }
  
  public void Initialize(NumberEffect.NumColor numColor, int number, int numberExtra = 0)
  {
    this._numColor = numColor;
    this._number = number;
    this._numberExtra = numberExtra;
    // Effects set up from code delete themselves at the end of the animation. Ones configured only
    // in the inspector keep the serialized flag.
    this._destroySelf = true;
  }

  public void Initialize(NumberEffect.NumColor numColor, bool isMiss)
  {
    // A miss shows only the Miss symbol, so the number and the extra are zeroed.
    this.Initialize(numColor, 0, 0);
    this._miss = isMiss;
  }

  private void Start()
  {
    // InitSprites replaces both arrays, so a single configured set is overwritten by the loaded
    // sprites.
    if (this._greenSprites.Length == 0 || this._redSprites.Length == 0)
      this.InitSprites("Sprites/NumberEffect/number_img");
    // Without a cell prefab no cells are built and the state hash is never cached.
    if ((UnityEngine.Object) this._numberCellPrefab == (UnityEngine.Object) null)
      return;
    this._stateNumberEffect = Animator.StringToHash("Base Layer.NumberEffect");
    this.SetupNumbers();
  }

  /// <summary>
  /// Start must have run first, so that the state hash used by Play is set.
  /// </summary>
  public void Restart()
  {
    this.SetupNumbers();
    this._animator.Play(this._stateNumberEffect);
  }

  private void SetupNumbers()
  {
    // Old cells are removed first so that repeated setups don't stack digits.
    foreach (Transform transform in (Transform) this._numberRootTransform)
      UnityEngine.Object.Destroy((UnityEngine.Object) transform.gameObject);
    if ((UnityEngine.Object) this._numberExtraRootTransform != (UnityEngine.Object) null)
    {
      foreach (Transform transform in (Transform) this._numberExtraRootTransform)
        UnityEngine.Object.Destroy((UnityEngine.Object) transform.gameObject);
    }
    if (this._miss)
    {
      this.AddNumber(11, this._numColor);
    }
    else
    {
      foreach (int num in NumberEffect.SliceDigit(this._number))
        this.AddNumber(num, this._numColor);
      // A zero extra adds nothing. A positive extra gets a Plus prefix, and a negative one gets
      // Minus from SliceDigit: 25 gives Plus,2,5 and -3 gives 10,3.
      if (this._numberExtra == 0)
        return;
      if (0 < this._numberExtra)
        this.AddNumberEx(13, this._numColor);
      using (List<int>.Enumerator enumerator = NumberEffect.SliceDigit(this._numberExtra).GetEnumerator())
      {
        while (enumerator.MoveNext())
          this.AddNumberEx(enumerator.Current, this._numColor);
      }
    }
  }

  private void InitSprites(string spritePath)
  {
    List<Sprite> spriteList1 = new List<Sprite>();
    List<Sprite> spriteList2 = new List<Sprite>();
    foreach (Sprite sprite in Resources.LoadAll<Sprite>(spritePath))
    {
      // The split is by name prefix and keeps the order LoadAll returns, so a sprite's index in
      // its array is the code that selects it.
      if (sprite.name.StartsWith("g_"))
        spriteList1.Add(sprite);
      else if (sprite.name.StartsWith("r_"))
        spriteList2.Add(sprite);
    }
    this._greenSprites = spriteList1.ToArray();
    this._redSprites = spriteList2.ToArray();
  }

  private void AddNumber(int num, NumberEffect.NumColor numColor)
  {
    Image numberObject = this.InstantiateNumberObject(num, numColor, this._numberCellPrefab);
    if (!((UnityEngine.Object) numberObject != (UnityEngine.Object) null))
      return;
    // Passing false keeps the prefab's local layout under the root instead of preserving its world
    // position.
    numberObject.transform.SetParent((Transform) this._numberRootTransform, false);
  }

  private void AddNumberEx(int num, NumberEffect.NumColor numColor)
  {
    Image numberObject = this.InstantiateNumberObject(num, numColor, this._numberExCellPrefab);
    if (!((UnityEngine.Object) numberObject != (UnityEngine.Object) null))
      return;
    numberObject.transform.SetParent((Transform) this._numberExtraRootTransform, false);
  }

  private Image InstantiateNumberObject(int num, NumberEffect.NumColor numColor, Image cellPrefab)
  {
    Sprite[] spriteArray = this._greenSprites;
    if (numColor == NumberEffect.NumColor.Red)
      spriteArray = this._redSprites;
    // A code past the end of the array yields null, and both callers skip null, so that cell is
    // silently left out.
    if (spriteArray.Length <= num)
      return (Image) null;
    Sprite sprite = spriteArray[num];
    Image image = UnityEngine.Object.Instantiate((UnityEngine.Object) cellPrefab) as Image;
    if ((UnityEngine.Object) image != (UnityEngine.Object) null)
    {
      image.sprite = sprite;
      ((UnityEngine.Object) image).name = ((UnityEngine.Object) sprite).name;
    }
    else
      Debug.LogErrorFormat("create {0} prefab is null", (object) cellPrefab);
    return image;
  }

  private void Update()
  {
    // Effects not marked to self-destruct stay after playing and can be replayed with Restart.
    if (!this._destroySelf || !this.IsEndAnimation())
      return;
    NumberEffect.DestroyWithChild(this.gameObject);
  }

  private bool IsEndAnimation()
  {
    // The effect counts as finished as soon as layer 0 reports any state other than the cached
    // one.
    return this._animator.GetCurrentAnimatorStateInfo(0).nameHash != this._stateNumberEffect;
  }

  /// <summary>
  /// Splits a number into display codes, with a leading Minus for negatives. For -205, Minus is
  /// added, then the remainders 5, 0, 2 are reversed, giving 10,2,0,5; 0 gives just 0.
  /// </summary>
  private static List<int> SliceDigit(int num)
  {
    List<int> intList = new List<int>();
    if (num < 0)
    {
      intList.Add(10);
      num *= -1;
    }
    if (num == 0)
    {
      intList.Add(0);
    }
    else
    {
      List<int> intList1 = new List<int>();
      int num1 = 0;
      while (num >= 1)
      {
        int num2 = num % 10;
        num /= 10;
        num1 = num2;
        intList1.Add(num1);
      }
      for (int index = intList1.Count; index > 0; --index)
        intList.Add(intList1[index - 1]);
    }
    return intList;
  }

  /// <summary>
  /// Destroys each child's subtree recursively before destroying the object itself.
  /// </summary>
  private static void DestroyWithChild(GameObject gameObject)
  {
    foreach (Transform transform in gameObject.transform)
      NumberEffect.DestroyWithChild(transform.gameObject);
    UnityEngine.Object.Destroy((UnityEngine.Object) gameObject);
  }
}
