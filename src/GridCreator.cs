using UnityEngine;
using UnityEngine.Events;

public class GridCreator : MonoBehaviour
{
    //Our object to spawn
    [SerializeField]
    private GameObject objectoSpawn;

    //Grid variables
    [SerializeField]
    private int rows = 5;
    [SerializeField]
    private int columns = 5;
    [SerializeField]
    private float rowSpacing = 2;
    [SerializeField]
    private float columnSpacing = 2;

    [SerializeField]
    [Tooltip("Points to invoke Unity Events on creation for ")]
    private GridPoint[] specialPoints;

    //A method to create our grid
    public void CreateGrid()
    {
        Vector2 pos = transform.position;

        //Two for loops for spawning objects
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                Transform child = Instantiate(objectoSpawn, pos, objectoSpawn.transform.rotation).transform;

                child.SetParent(transform);
                pos += Vector2.down * rowSpacing;

                //Check if it is a special point for each object we spawn
                foreach(GridPoint point in specialPoints)
                {
                    //If it is, invoke its event and snap its object to this position (if there is one)
                    if(point.ColNum == i && point.RowNum == j)
                    {
                        point.OnPointCreate.Invoke();
                        if(point.ObjectToSnapToThisPosition)
                            point.ObjectToSnapToThisPosition.transform.position = child.position;
                    }
                }
            }

            // Y goes back to the top while X is kept, then moves one column over. Example: 5 rows
            // with spacing 2 go from y0 to y0-8.
            pos = new Vector2(pos.x, transform.position.y);
            pos += Vector2.right * columnSpacing;
        }

    }

    private void Awake()
    {
        // Built once, so enabling the grid again does not lay a second grid over the first.
        CreateGrid();
    }
}
