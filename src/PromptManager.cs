/*
 * Loads four prompt prefabs from Resources in Init and spawns short-lived copies of them. The
 * first gold prompt and the puzzle prompt go under a given parent; the second gold prompt and the
 * score prompt go at a world position. Each copy is destroyed on a timer: 1.1 s for most, 1.5 s
 * for the puzzle. Init must run before any Create call, because the prefab fields are null until
 * it does.
 */
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

// 提示语管理器
public class PromptManager : Singleton<PromptManager>
{
    private GameObject _prefabAddGold;
    private GameObject _prefabAddScore;
    private GameObject _prefabAddGold2;
    // 拼图
    private GameObject _prefabPuzzle;
    
    public void Init()
    {
        _prefabAddGold = Resources.Load<GameObject>("Prompt/AddGold");
        _prefabAddScore = Resources.Load<GameObject>("Prompt/AddScore");
        _prefabAddGold2 = Resources.Load<GameObject>("Prompt/AddGold2");
        _prefabPuzzle = Resources.Load<GameObject>("Prompt/Puzzle");
    }

    // 创建加金币的提示
    public void CreateAddGold(Transform trans, int gold)
    {
        var obj = Object.Instantiate(_prefabAddGold, trans);
        obj.GetComponent<AddGoldPrompt>().Init(gold);
        // Destruction is scheduled at spawn time and does not depend on any animation inside the
        // prompt component.
        Object.Destroy(obj, 1.1f);
    }

    // 创建加金币的提示2
    public void CreateAddGold2(int gold, Vector3 pos)
    {
        var obj = Object.Instantiate(_prefabAddGold2);
        obj.transform.position = pos;
        obj.GetComponent<AddGoldPrompt2>().Init(gold);
        Object.Destroy(obj, 1.1f);
    }

    // 创建加分的提示
    public void CreateAddScore(Vector3 pos, int score, bool isShowTag)
    {
        var obj = Object.Instantiate(_prefabAddScore);
        obj.transform.position = pos;
        obj.GetComponent<AddScorePrompt>().Init(score, isShowTag);
        Object.Destroy(obj, 1.1f);
    }

    // 创建拼图
    public void CreatePuzzle(Transform trans)
    {
        var obj = Object.Instantiate(_prefabPuzzle, trans);
        // The puzzle appears 270 units above the parent's origin and pops to 1.3 and back in 0.34
        // s, well within its 1.5 s life.
        obj.transform.localPosition = new Vector3(0, 270, 0);
        obj.transform.DOScale(1.3f, 0.17f).onComplete = () =>
        {
            obj.transform.DOScale(1f, 0.17f);
        };
        Object.Destroy(obj, 1.5f);
    }
}
