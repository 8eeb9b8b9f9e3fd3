using UnityEngine;

public class SettingLevel : MonoBehaviour
{
    void Start()
    {

        InitStart();
        
    }
    [ContextMenu("Init")]
    void InitStart(){

        int count = 1;
        foreach(Transform child in transform.GetChild(0)){

                foreach(Transform child1 in child){

                    child1.gameObject.GetComponent<ItemLevel>().SetLevel(count);
                    count += 1;

                }
        }

    }
}
