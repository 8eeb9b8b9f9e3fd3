/*
 * Gives each ItemLevel under the first child's rows a level number, counting from 1 row by row.
 * The ContextMenu entry also lets it run from the editor.
 */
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
        foreach(Transform row in transform.GetChild(0)){

                foreach(Transform item in row){

                    item.gameObject.GetComponent<ItemLevel>().SetLevel(count);
                    count += 1;

                }
        }

    }
}
