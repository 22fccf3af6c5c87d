/*
 * Draws a character's HP as a stack of coloured UI bars, one per colour, each worth an equal slice
 * of maximum HP. Start reads the maximum HP, splits it into slices and spawns the bars. Each frame
 * Update polls the current HP, then DecreaseGuage drains a lagging value toward it. It empties the
 * topmost visible bar and steps down to the next bar once a slice is used up. The further the
 * displayed HP lags behind, the faster it drains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Br_HpBar : MonoBehaviour
{

    public Character hp_object;
    [SerializeField] private Color[] GuageColors; //バーを生成したい時のバーの色のリスト
    [SerializeField] private List<GameObject> hpGuages; //生成したバーの情報を入れておくためのリスト
    [Range(0.001f, 0.05f)] public float AdjustBarSpeed = 0.01f; //バーの減る速さを調整するマジックナンバーの部分
    [SerializeField] private float hp; //現在のHPを数値で表現する
    [SerializeField] private float maxHP; //最大のHPを数値で表現する
    [SerializeField] private float delayHP; //バーの減る速さを調整するための値
    [SerializeField] private float hp_ratio; //バーの量をどれくらい減らすかを決める
    [SerializeField] private float barHP; //バー1つ分のHP
    [SerializeField] private float nowHP;

    [SerializeField] private GameObject Bar; //HPバーを生成するときのプレファブの格納場所
    [SerializeField] private float speed;// newバーの減る速さ
    private int Guage;//見えている色ののバー

    // Start is called before the first frame update

    void Start()
    {
        maxHP = hp_object.GetHp();
        hp = maxHP;

        // Example: maxHP 300 with 3 colours gives barHP 100, so each bar stands for 100 HP.
        barHP = maxHP / GuageColors.Length;//maxHPをバーの数だけ等分した値が、バーに反映されるので等分する
        delayHP = barHP;//今のHPから減る分をためておくための変数なので、初期値はバー1つ分

        nowHP = maxHP;//チップダメージ（というのか？）を表現するための仕掛けなので、初期状態は今のHPと等しく

        Guage = GuageColors.Length - 1;//今見えているバーは一番大きい値に設定しないとおかしくなる


        // Bars are spawned in colour order as children, so the last colour is the last sibling and
        // is drawn over the others; Guage starts on it.
        for (int i = 0; i < GuageColors.Length; i++)
        {
            //色付きバーの作成
            var prefab = Instantiate(Bar, transform.position, Quaternion.identity, this.gameObject.transform);

            //色付きバーの色をGuageColorに合わせて変更
            prefab.GetComponent<Image>().color = GuageColors[i];

            //生成したものをリストに情報を記録する
            hpGuages.Add(prefab);
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckHP();
        DecreaseGuage();
    }

    /// <summary>
    /// キャラクターのHPを確認する
    /// </summary>
    void CheckHP()
    {
        hp = hp_object.GetHp();
    }


    /// <summary>
    /// HPゲージを飽和させる（2回しか飽和しないように作成した、バー1個分のHPを1回減らすのに2回使う理由は、チップダメージ的な表現をしたいから）
    /// </summary>
    void DecreaseGuage()
    {
        // Once the current slice is overdrawn, the slice is refilled and the next lower bar
        // becomes the one drained; at Guage 0 no further switch happens.
        if (delayHP < 0 && Guage > 0)//バー1個分のHPを1回減らすために、HPが0未満になったら赤いバーを減らす
        {
            delayHP = barHP;

            Guage--;//ひとつ前のバーの色を見えるようにする
        }

        if (hp < nowHP)
        {
            // The step grows with the gap: with speed 10, AdjustBarSpeed 0.01 and a 100 HP gap,
            // the drain runs at 10*(100*0.01+1)=20 HP per second and eases toward 10 as the gap
            // closes.
            nowHP -= Time.unscaledDeltaTime * speed * ((nowHP - hp) * AdjustBarSpeed + 1f);//チップダメージ（という呼び方でいいのか）
            delayHP -= Time.unscaledDeltaTime * speed * ((nowHP - hp) * AdjustBarSpeed + 1f);//バー一つ分の
        }

        // Example: delayHP 50 of barHP 100 gives 0.5, so the visible bar is drawn half full.
        hp_ratio = delayHP / barHP;//実際のバーの減るスピードはここで決まる

        hpGuages[Guage].GetComponent<Image>().fillAmount = hp_ratio;//ゲージに反映

    }

}
