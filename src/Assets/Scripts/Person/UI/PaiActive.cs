/*
 * Drives one card on the UI by gliding it toward a target while in the pop state, reparenting it
 * between containers, and flipping it with coroutines that turn it in 20-degree steps about its y
 * axis. Pop, StartMove and Recover set target_pos and the state that Update reads. The flip
 * coroutines show or hide the card's child object as it passes 90 degrees, and OverTurnToBackCor
 * ends by re-entering pop, so a card passed to Recover flips first and then glides to its shifted
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaiActive : MonoBehaviour
{
    PaiInfo paiInfo;
    PaiStateEnum state;
    Vector3 target_pos;
    public int num;
    Transform son;
    Material m;
    float speed=0.1f;
    /// <summary>
    /// Runs on every activation, so re-enabling the card rebuilds paiInfo from num and resets the
    /// state to normal.
    /// </summary>
    private void OnEnable()
    {
        paiInfo = new PaiInfo(num);
        state = PaiStateEnum.normal;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == PaiStateEnum.pop)
        {
            Move();
        }
    }
    public void ChangeNum(int tarNum)
    {
        paiInfo.num = tarNum;
    }
    //移动
    public void Pop(Vector3 begin,Vector3 target)
    {
        state = PaiStateEnum.pop;
        transform.position = begin;
        target_pos = target;

        //子物体取得
        if (son == null)
        {
            // The array includes this object itself; the name check skips it and keeps the last
            // other transform found, so with several children the last one in hierarchy order
            // becomes son.
            Transform[] sons = GetComponentsInChildren<Transform>();
            foreach (Transform s in sons)
            {
                if (s.name != gameObject.name)
                {
                    son = s;
                }
            }
        }
    }
    void Move()
    {
        // Only x and y are compared, and the Lerp below still runs on the frame the state switches
        // to normal.
        if (Vector2.Distance(transform.localPosition,target_pos)<=0.0001f)
        {
            state = PaiStateEnum.normal;
        }
        // Each frame covers 10% of the remaining gap, e.g. a 100-unit gap shrinks to 90, then 81,
        // so the card slows as it approaches.
        transform.localPosition = Vector3.Lerp(transform.localPosition, target_pos, speed);
    }

    //选中移动
    public void StartMove(Transform t)
    {
        transform.SetParent(t);
        state = PaiStateEnum.pop;
        target_pos = Vector3.zero;
    }


    
    //收合
    public void Recover(PlayerEnum player)
    {
        // The card only moves toward this offset once OverTurnToBackCor finishes and sets the pop
        // state again.
        target_pos += new Vector3(100, 0, 0);
        if (player == PlayerEnum.player1)
        {
            transform.SetParent(MonoSingleton<UIManager>.Instance.paiDown[0].transform);
        }
        else
        {
            transform.SetParent(MonoSingleton<UIManager>.Instance.paiUp[0].transform);
        }
        OverTurnToBack();
    }
    //隐藏
    public void Hide()
    {
        //子物体取得
        if (son == null)
        {
            Transform[] sons = GetComponentsInChildren<Transform>();
            foreach (Transform s in sons)
            {
                if (s.name != gameObject.name)
                {
                    son = s;
                }
            }
        }
        gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        son.gameObject.SetActive(false);
    }
    //翻转牌正面
    public void OverTurnToFace()
    {
        StartCoroutine(OverTurnToFaceCor());
    }
    //翻转牌背面
    public void OverTurnToBack()
    {
        StartCoroutine(OverTurnToBackCor());
    }
    IEnumerator OverTurnToFaceCor()
    {
        // From y = 180 the card turns to 160, 140, 120, 100, 80, then the child is shown, then 60,
        // 40, 20, 0, and the last line snaps away any leftover error.
        while (transform.rotation.eulerAngles.y > 90)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
        son.gameObject.SetActive(true);
        while (transform.rotation.eulerAngles.y > 0 && transform.rotation.eulerAngles.y < 180)
        {
            transform.Rotate(new Vector3(0, 90, 0), -20);
            yield return new WaitForSeconds(0.02f);
        }
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    IEnumerator OverTurnToBackCor()
    {
        // From y = 0 the card turns to 20, 40, 60, 80, 100 before the child is hidden, then keeps
        // turning until the reported y passes 180.
        while (transform.rotation.eulerAngles.y < 90)
        {
            transform.Rotate(new Vector3(0, 90, 0), 20);
            yield return new WaitForSeconds(0.02f);
        }
        if (son == null)
        {
            Transform[] sons = GetComponentsInChildren<Transform>();
            foreach (Transform s in sons)
            {
                if (s.name != gameObject.name)
                {
                    son = s;
                }
            }
        }
        son.gameObject.SetActive(false);
        while (transform.rotation.eulerAngles.y <= 180)
        {
            transform.Rotate(new Vector3(0, 90, 0), 20);
            yield return new WaitForSeconds(0.02f);
        }
        state = PaiStateEnum.pop;
    }

    //材质修改
    public void Melt()
    {
        m = GetComponent<Image>().material;
        StartCoroutine(MeltCor());
    }
    IEnumerator MeltCor()
    {
        float k = 0;
        // k rises by 0.01 every 0.02 seconds, so the property goes from 0 to 1 in about 101 steps,
        // roughly two seconds.
        while (k<=1)
        {
            m.SetFloat(107, k);
            k += 0.01f;
            yield return new WaitForSeconds(0.02f);
        }
    }
}
