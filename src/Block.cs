/*
 * Sets up a grid tile from an id, a row and a column. It names and tags the tile and picks its
 * sprite from the shared list in ManagerController. Reset makes the tile active again together
 * with the tiles to its right, below, and below-right in that grid.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    public int Id;
    public int Row;
    public int Coll;
    public Block()
    {

    }
    public void Init(int id, int row, int coll,string pre)
    {
        // The same prefix is used as both the tag and the name stem, so for example "wall" at
        // (2,5) becomes "wall[2,5]".
        tag = pre;
        Id = id;
        Row = row;
        Coll = coll;
        name = pre+"["+ row + ","+coll +"]";

        // Ids are 1-based here: id 1 selects ImgsBlock[0].
        GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.ImgsBlock[id-1];
    }

    public void Reset()
    {


        // Reactivates the 2×2 block of tiles from (Row, Coll) to (Row+1, Coll+1). Row+1 and Coll+1
        // must be valid indexes in Blocks.
        ManagerController.Instance.Blocks[Row, Coll].gameObject.SetActive(true);

        ManagerController.Instance.Blocks[Row, Coll + 1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row + 1, Coll + 1].gameObject.SetActive(true);
        ManagerController.Instance.Blocks[Row + 1, Coll ].gameObject.SetActive(true);
    }
}
