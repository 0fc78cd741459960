/*
 * Builds a 3-row, 2-column grid from a "Cell" prefab under an object at (1,1). It checks the child
 * count, the positions of cells, and a special point that snaps a goal object into place and fires
 * its create event once.
 */
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class GridCreatorTests : SceneTest
{
    [Fact]
    public void CreateGridLaysColumnsOfRowsAndSnapsTheSpecialPoints()
    {
        var cell = Host.Prefab("Cell");
        var goal = new GameObject("Goal");
        int created = 0;
        var special = new GridPoint { ColNum = 1, RowNum = 2, OnPointCreate = new UnityEvent(), ObjectToSnapToThisPosition = goal };
        special.OnPointCreate.AddListener(() => created++);
        var grid = Inactive("Grid", new Vector3(1, 1));
        grid.AddComponent<GridCreator>().Set("objectoSpawn", cell).Set("rows", 3).Set("columns", 2)
            .Set("specialPoints", new[] { special });

        grid.SetActive(true);

        Assert.Equal(6, grid.transform.childCount);
        Near(new Vector3(1, 1), grid.transform.GetChild(0).position);
        // Children are laid out column by column, 2 units apart. Child 2 is column 0, row 2 at (1,
        // 1 - 2·2), and child 3 starts column 1 at (3,1).
        Near(new Vector3(1, -3), grid.transform.GetChild(2).position);
        Near(new Vector3(3, 1), grid.transform.GetChild(3).position);
        // The special point at column 1, row 2 maps to (1 + 2, 1 - 4) = (3,-3).
        Near(new Vector3(3, -3), goal.transform.position);
        Assert.Equal(1, created);
    }
}
