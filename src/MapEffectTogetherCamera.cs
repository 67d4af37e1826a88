/*
 * Moves this object along selected world axes as the camera moves, and recomputes only when the
 * camera position has changed. On each axis, an influence runs from 1 (camera within space of the
 * start) down to 0 (camera beyond max). Partial influence blends the object between its start and
 * a pushed point; full influence makes it track the camera instead.
 */
using UnityEngine;


public class MapEffectTogetherCamera : MonoBehaviour
{
    //1空間1軸だけベースにするため、1Everything座標カメラかぶりを削除
    public bool isX;
    public bool isY;
    public float max = 16;
    public float space = 10;
    public float push = 5;
    public bool isZ = true;
    public Camera scamera;
    Vector3 startPos;
    public Vector3 startCameraPos;
    Vector3 cameraPos;
    Vector3 startAngle;

    private float GetInfluence(float a)
    {
        // Example with space 10 and max 16: a distance of 13 gives 1 - 3/6 = 0.5.
        if (a < space) return 1;
        if (a > max) return 0;
        return 1-(a- space) / (max - space);
    }

    private Vector3 Vector3Multiple(Vector3 a,Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    void Start()
    {
        startPos=transform.position;
        // Only the sign of the start-to-camera offset is kept on each axis; a zero component
        // becomes -1.
        startAngle = startCameraPos - startPos;

        //向きを符号（1 / -1）だけにする
        startAngle.x = startAngle.x > 0 ? 1 : -1;
        startAngle.y = startAngle.y > 0 ? 1 : -1;
        startAngle.z = startAngle.z > 0 ? 1 : -1;

        if (max == 0) max = 0.01f;
    }

    void Update()
    {
        if (cameraPos == scamera.transform.position) return;
        cameraPos=scamera.transform.position;

        //座標上の増減値と絶対値
        Vector3 pos = cameraPos - startPos;
        Vector3 posAbs = new Vector3(Mathf.Abs(pos.x), Mathf.Abs(pos.y), Mathf.Abs(pos.z));
        //増減から割合を求める
        Vector3 influence = new Vector3(GetInfluence(posAbs.x), GetInfluence(posAbs.y), GetInfluence(posAbs.z));
        
        //グローバルスペースで1Everything座標カメラかぶりしてるときは影響度変更
        if (pos.x * startAngle.x < 0) influence.x = 1;
        // A camera past the start on the side opposite startAngle forces full influence on that
        // axis, as done for x above.
        if (pos.y * startAngle.y < 0) influence.y = 1;
        if (pos.z * startAngle.z < 0) influence.z = 1;

        //軸の無視
        if (isX == false) influence.x = 0;
        // A disabled axis gets influence 0, which leaves that coordinate at the start. By default
        // only z is enabled.
        if (isY == false) influence.y = 0;
        if (isZ == false) influence.z = 0;

        //プッシュ補正付きの原点方向への移動の数値を求める
        Vector3 startIncrease=Vector3Multiple(startAngle, influence) * push;
        //プッシュ補正
        Vector3 pushPos = startPos - startIncrease;

        //カメラ座標に近づける座標を求める
        Vector3 gPos = cameraPos- startAngle * space - startIncrease;

        //影響度に応じて原点付近と、カメラ付近の座標を反映する
        Vector3 tmpPos;
        // Partial influence lerps from the start toward pushPos. Full influence replaces this with
        // gPos, a point space units short of the camera along startAngle, moved back by push.
        tmpPos.x = Mathf.Lerp(startPos.x, pushPos.x, influence.x);
        tmpPos.y = Mathf.Lerp(startPos.y, pushPos.y, influence.y);
        tmpPos.z = Mathf.Lerp(startPos.z, pushPos.z, influence.z);
        if (influence.x >= 1) tmpPos.x = gPos.x;
        if (influence.y >= 1) tmpPos.y = gPos.y;
        if (influence.z >= 1) tmpPos.z = gPos.z;

        transform.position = tmpPos;
    }
}
