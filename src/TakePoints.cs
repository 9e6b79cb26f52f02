/*
 * On Awake, collects every Point-tagged transform under this object, itself included, into the
 * child Enemy's patrol list.
 */
using UnityEngine;

public class TakePoints : MonoBehaviour
{
    Enemy enemy;
    void Awake()
    {
        enemy = GetComponentInChildren<Enemy>();

        foreach (Transform eachTransform in gameObject.GetComponentsInChildren<Transform>())
        {
            if(eachTransform.tag == "Point")
            {
                enemy.pointsPos.Add(eachTransform);
            }
        }
    }
}
