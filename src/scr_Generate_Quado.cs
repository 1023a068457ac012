/*
 * Builds a random grid maze at scene start by depth-first carving. Awake reads the cell counts
 * from scr__GameMaster and sizes a tile lattice of 2n-1 positions per axis, where even positions
 * are cells and odd ones are walls. It also creates a parent object at the centre of the lattice.
 * Start fills the lattice with wall tiles, trackers and orbs, picks a border cell for the exit and
 * carves from that cell. Walls are found with Physics2D.OverlapPoint on tileMask rather than
 * through stored references. When carving ends, the finish line, player spawner and ready flag are
 * published to scr__GameMaster, and the parent is moved to the world origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scr_Generate_Quado : MonoBehaviour
{
	public GameObject mazeGenerator;

    private int _mazeSize;
    private int _gx_num;
    private int _gy_num;
    private int tx_num;
    private int ty_num;

    public GameObject tilePrefab;
    private GameObject tileClone;

    public GameObject trackerPrefab;
    private GameObject trackerClone;

    public GameObject finishLinePrefab;
    private GameObject finishLineClone;

    public GameObject playerSpawnerPrefab;
    public GameObject playerSpawnerClone;

    /// <summary>
    /// World distance between neighbouring lattice positions. Cells are therefore two gaps, or 11
    /// units, apart.
    /// </summary>
    private float tileGap = 5.5f;

    // MAZE GENERATOR USING DFS

    // Grid Representation: 0 = Unvisited 1 = Visited
    private int[,] grid;

    // Stack
    private Stack<int> stackx;
    /// <summary>
    /// Two parallel stacks form the depth-first path, one holding x and one holding y. They are
    /// always pushed and popped together, so their counts stay equal.
    /// </summary>
    private Stack<int> stacky;

    // Craver
    public GameObject craverPrefab;
    /// <summary>
    /// Taken from the craver instance that initCraverPos creates, so initCraverPos has to run
    /// first.
    /// </summary>
    private Transform craverTransform;

    /// <summary>
    /// The craver's current cell in cell coordinates (not lattice or world coordinates), indexing
    /// grid directly.
    /// </summary>
    private int cx;
    private int cy;

    // Direction: 1 = UP / 2 = RIGHT / 3 = DOWN / 4 = LEFT
    private int[] craverDirection;

    // Whether maze crave is finish or not
    private bool craveEnd;
    /// <summary>
    /// When true, the current cell was reached by backtracking and is already on the stacks, so it
    /// is not pushed again.
    /// </summary>
    private bool deadEnd;

    // Check whether there is tile(s) in the specific coordinate
    public LayerMask tileMask;
    /// <summary>
    /// Filled by the assignment inside the OverlapPoint checks. A UnityEngine.Object converts to
    /// false when it is null, so the if tests whether a tile was hit.
    /// </summary>
    public Collider2D collidedTile;

    public GameObject gameMasterPrefab;
    public GameObject mazeOriginPrefab;
    private GameObject mazeOriginClone;

    public GameObject orbPrefab;
    private GameObject orbClone;

    public GameObject testingPrefab;
    private GameObject testingClone;

    void Awake()
    {
        _mazeSize = scr__GameMaster.mazeSize;
        _gx_num = scr__GameMaster.gx_num;
        _gy_num = scr__GameMaster.gy_num;
        // Lattice size from the cell count. For example, 5 cells give 9 positions: cells at 0, 2,
        // 4, 6 and 8 with walls between them.
        tx_num = _gx_num * 2 - 1;
        ty_num = _gy_num * 2 - 1;

        initGrid();
        stackx = new Stack<int>();
        stacky = new Stack<int>();

        craverDirection = new int[4] { 1, 2, 3, 4 };
        craveEnd = false;
        cx = 0;
        cy = 0;
        deadEnd = false;

        // The parent is placed at the middle lattice position. With 9 positions, integer division
        // gives 9 / 2 = 4, so the parent sits at 4 × 5.5 = 22 on that axis.
        mazeOriginClone = Instantiate(mazeOriginPrefab, new Vector2(tx_num / 2 * tileGap, ty_num / 2 * tileGap), Quaternion.identity);
    }

    void Start()
    {
        // The parent has to exist before initTiles, because every spawned tile, tracker and orb is
        // made its child.
        scr__GameMaster.mazeOriginClone = mazeOriginClone;
        initTiles();

        // Order matters here. The exit chooses the start cell and creates the craver, the
        // transform is read from that new instance, and only then does carving begin.
        initCraverPos();
        craverTransform = craverPrefab.GetComponent<Transform>();
        MazeCraving();

        // Children keep their offsets from the parent, so moving the parent from its centre
        // position to (0,0) shifts the whole maze to be centred on the world origin.
        setMazeToWorldOrigin();
    }

    void Update()
    {

    }

    /// <summary>
    /// Builds the full starting lattice: a ring of border tiles one gap outside the maze, and
    /// inside it a wall at every position where x or y is odd. Carving later opens walls between
    /// cells.
    /// </summary>
    private void initTiles()
    {
        // Create top and bottom maze border, since this part no required to do crave, we can spawn it from start.
        for (int x = -1; x <= tx_num; x++)
        {
            tileClone = Instantiate(tilePrefab, new Vector2(x * tileGap, ty_num * tileGap), Quaternion.identity);
            tileClone.transform.parent = mazeOriginClone.transform;

            tileClone = Instantiate(tilePrefab, new Vector2(x * tileGap, -(tileGap)), Quaternion.identity);
            tileClone.transform.parent = mazeOriginClone.transform;
        }

        // Then, create left and right maze border, since this part no required to do crave, we can spawn it from start.
        for (int y = 0; y < ty_num; y++)
        {
            tileClone = Instantiate(tilePrefab, new Vector2(-(tileGap), y * tileGap), Quaternion.identity);
            tileClone.transform.parent = mazeOriginClone.transform;

            tileClone = Instantiate(tilePrefab, new Vector2(tx_num * tileGap, y * tileGap), Quaternion.identity);
            tileClone.transform.parent = mazeOriginClone.transform;
        }

        // Then, create tiles in the middle part of the world (i.e. not including the maze border), this part required to do crave, this part are our battlefield.
        for (int x = 0; x < tx_num; x++)
        {
            for (int y = 0; y < ty_num; y++)
            {
                // Random.Range with integers excludes the upper bound, so each inner position has
                // a 1-in-75 chance of getting a tracker instead of a wall or a cell item.
                int trackerChance = Random.Range(0, 75);

                if (trackerChance == 0)
                {
                    trackerClone = Instantiate(trackerPrefab, new Vector2(x * tileGap, y * tileGap), Quaternion.identity);
                    trackerClone.transform.parent = mazeOriginClone.transform;
                }
                else
                {
                    if (y % 2 != 0)
                    {
                        tileClone = Instantiate(tilePrefab, new Vector2(x * tileGap, y * tileGap), Quaternion.identity);
                        tileClone.transform.parent = mazeOriginClone.transform;
                    }
                    else
                    {
                        if (x % 2 != 0)
                        {
                            tileClone = Instantiate(tilePrefab, new Vector2(x * tileGap, y * tileGap), Quaternion.identity);
                            tileClone.transform.parent = mazeOriginClone.transform;
                        }
                        else
                        {
                            // Positions where both coordinates are even are cells. They get no
                            // tile and may get an orb.
                            spawnItems(x, y);

                        }
                    }
                }
            }
        }
    }

    private void initGrid()
    {
        // grid is indexed by cell, not by lattice position. 0 marks a cell the carve has not
        // reached, and 1 marks a visited cell.
        grid = new int[_gx_num, _gy_num];

        for (int x = 0; x < _gx_num; x++)
        {
            for (int y = 0; y < _gy_num; y++)
            {
                grid[x, y] = 0;
            }
        }
    }

    /// <summary>
    /// Chooses a random cell on one of the four maze edges as the starting cell, then opens the
    /// exit on that edge. side picks horizontal or vertical edges, and pos picks which of the pair.
    /// </summary>
    private void initCraverPos()
    {
        int side = Random.Range(0, 2);
        int pos = Random.Range(0, 2);

        if (side == 0)
        {
            cx = Random.Range(0, _gx_num);

            if (pos == 0)
            {
                cy = _gy_num - 1;
                // The prefab field is replaced by the new instance. Later reads of craverPrefab,
                // including the final Destroy, refer to this clone.
                craverPrefab = Instantiate(craverPrefab, new Vector2(cx * tileGap * 2, cy * tileGap * 2), Quaternion.identity);
                createMazeExit(cx, cy, "top");
            }
            else if (pos == 1)
            {
                cy = 0;
                craverPrefab = Instantiate(craverPrefab, new Vector2(cx * tileGap * 2, cy * tileGap * 2), Quaternion.identity);
                createMazeExit(cx, cy, "bottom");
            }
        }
        else if (side == 1)
        {
            cy = Random.Range(0, _gy_num);

            if (pos == 0)
            {
                cx = 0;
                craverPrefab = Instantiate(craverPrefab, new Vector2(cx * tileGap * 2, cy * tileGap * 2), Quaternion.identity);
                createMazeExit(cx, cy, "left");
            }
            else if (pos == 1)
            {
                cx = _gx_num - 1;
                craverPrefab = Instantiate(craverPrefab, new Vector2(cx * tileGap * 2, cy * tileGap * 2), Quaternion.identity);
                createMazeExit(cx, cy, "right");
            }
        }
    }

    /// <summary>
    /// Removes the border tile just outside the start cell and places the finish line one gap
    /// beyond it. For the top edge with 5 cell rows, cy = 4 gives a tile y of 4 × 11 + 5.5 = 49.5,
    /// which is 9 × 5.5, the top border row. The finish line then goes at 55.
    /// </summary>
    private void createMazeExit(float _cx, float _cy, string location)
    {
        float x_tile = 0;
        float y_tile = 0;
        float x_fLine = 0;
        float y_fLine = 0;

        switch (location)
        {
            case "top":
                {
                    x_tile = (_cx) * tileGap * 2;
                    y_tile = (_cy) * tileGap * 2 + tileGap;

                    x_fLine = x_tile;
                    y_fLine = y_tile + tileGap;

                    break;
                }

            case "bottom":
                {
                    x_tile = (_cx) * tileGap * 2;
                    y_tile = (_cy) * tileGap * 2 - tileGap;

                    x_fLine = x_tile;
                    y_fLine = y_tile - tileGap;

                    break;
                }

            case "left":
                {
                    x_tile = (_cx) * tileGap * 2 - tileGap;
                    y_tile = (_cy) * tileGap * 2;

                    x_fLine = x_tile - tileGap;
                    y_fLine = y_tile;

                    break;
                }

            case "right":
                {
                    x_tile = (_cx) * tileGap * 2 + tileGap;
                    y_tile = (_cy) * tileGap * 2;

                    x_fLine = x_tile + tileGap;
                    y_fLine = y_tile;

                    break;
                }
        }

        if (collidedTile = Physics2D.OverlapPoint(new Vector2(x_tile, y_tile), tileMask))
        {
            Destroy(collidedTile.gameObject);
        }

        finishLineClone = Instantiate(finishLinePrefab, new Vector2(x_fLine, y_fLine), Quaternion.identity);
        finishLineClone.transform.parent = mazeOriginClone.transform;

        scr__GameMaster.finishLine = finishLineClone;
    }

    /// <summary>
    /// Iterative depth-first carving. Each pass marks the current cell, tries the four directions
    /// in a shuffled order and moves into the first neighbour that is in bounds and unvisited,
    /// opening the wall between the two cells. If none qualifies, it backtracks by popping the
    /// stacks. Because the start cell is pushed first, the stacks empty only after every cell
    /// reachable from it has been visited.
    /// </summary>
    private void MazeCraving()
    {
        while (craveEnd == false)
        {
            // Visit the current cell.
            grid[cx, cy] = 1;

            // Push the current cell.
            if (deadEnd == false)
            {
                stackx.Push(cx);
                stacky.Push(cy);

                // Each cell is pushed exactly once, so every cell the carve reaches gets one
                // tracker at its world position, which is cell × 2 × tileGap.
                trackerClone = Instantiate(trackerPrefab, new Vector2(cx * tileGap * 2, cy * tileGap * 2), Quaternion.identity);
                trackerClone.transform.parent = mazeOriginClone.transform;
            }


            // Randomly shuffle direction.
            shuffleDirection(craverDirection);

            for (int i = 0; i < 4; i++)
            {
                if (craverDirection[i] == 1)
                {
                    if (cy + 1 < _gy_num)
                    {
                        if (grid[cx, cy + 1] == 0)
                        {
                            // Destroy the tile between the current cell and cell on the top (at x-axis).
                            destroyTile(cx, cy, cx, cy + 1);

                            // Update current position.
                            cy += 1;
                            deadEnd = false;
                            break;
                        }
                    }
                }
                else if (craverDirection[i] == 2)
                {
                    if (cx + 1 < _gx_num)
                    {
                        if (grid[cx + 1, cy] == 0)
                        {
                            // Destroy the tile between the current cell and cell on the right (at y-axis).
                            destroyTile(cx + 1, cy, cx, cy);

                            // Update current position.
                            cx += 1;
                            deadEnd = false;
                            break;
                        }
                    }
                }
                else if (craverDirection[i] == 3)
                {
                    if (cy - 1 >= 0)
                    {
                        if (grid[cx, cy - 1] == 0)
                        {
                            // Destroy the tile between the current cell and cell on the bottom (at x-axis).
                            destroyTile(cx, cy, cx, cy - 1);

                            // Update current position.
                            cy -= 1;
                            deadEnd = false;
                            break;
                        }
                    }
                }
                else if (craverDirection[i] == 4)
                {
                    if (cx - 1 >= 0)
                    {
                        if (grid[cx - 1, cy] == 0)
                        {
                            // Destroy the tile between the current cell and cell on the left (at y-axis).
                            destroyTile(cx - 1, cy, cx, cy);

                            // Update current position.
                            cx -= 1;
                            deadEnd = false;
                            break;
                        }
                    }
                }

                // This point is reached on the last direction only when that direction also
                // failed, because a successful move breaks out earlier.
                if (i == 3)
                {
                    deadEnd = true;
                    break;
                }
            }

            if (deadEnd == true)
            {
                // Pop the previous cell.
                stackx.Pop();
                stacky.Pop();

                // An empty stack means the carve has backtracked past the start cell, so the maze
                // is complete. The grid and stacks are released, and they must not be used after
                // this.
                if (stackx.Count == 0 && stacky.Count == 0)
                {
                    // Mememory Cleaning
                    craveEnd = true;
                    scr__GameMaster.mazeReady = true;

                    stackx = null;
                    stacky = null;
                    grid = null;

                    createPlayerSpawner();
                    Destroy(craverPrefab);
                    Destroy(mazeGenerator);
                }
                else
                {
                    cx = stackx.Peek();
                    cy = stacky.Peek();
                }
            }
        }

        // Runs once after the loop, placing the craver at the last cell it reached.
        updateCraverPosition();
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place. Random.Range(0, i + 1) picks an index from 0 to i, so
    /// every ordering of the four directions is equally likely.
    /// </summary>
    private void shuffleDirection(int[] a)
    {
        for (int i = a.Length - 1; i > 0; i--)
        {
            int index = Random.Range(0, i + 1);

            int temp = a[i];
            a[i] = a[index];
            a[index] = temp;
        }
    }

    private void updateCraverPosition()
    {
        craverTransform.position = new Vector2(cx * tileGap * 2, cy * tileGap * 2);
    }

    /// <summary>
    /// The wall between two neighbouring cells lies at the lattice position cell1 + cell2. For
    /// cells (2,3) and (2,4), yy = (3 + 4) × 5.5 = 38.5, which is lattice row 7, between rows 6 and
    /// 8. A tracker replaces the wall only when a collider on tileMask is found there.
    /// </summary>
    private void destroyTile(float x1, float y1, float x2, float y2)
    {
        // Calculate the position of tile.
        float xx = x1 * tileGap + x2 * tileGap;
        float yy = y1 * tileGap + y2 * tileGap;

        if (collidedTile = Physics2D.OverlapPoint(new Vector2(xx, yy), tileMask))
        {
            // Find collider2d from Physics2D at the exact location, and destroy it.
            Destroy(collidedTile.gameObject);

            // Spawn tracker.
            trackerClone = Instantiate(trackerPrefab, new Vector2(xx, yy), Quaternion.identity);
            trackerClone.transform.parent = mazeOriginClone.transform;
        }
    }

    private void createPlayerSpawner()
    {
        // Integer division picks the middle cell. For 5 cells, 5 / 2 = 2, so the spawner sits at 2
        // × 11 = 22 before the parent is moved.
        float x = _gx_num / 2 * tileGap * 2;
        float y = _gy_num / 2 * tileGap * 2;

        playerSpawnerClone = Instantiate(playerSpawnerPrefab, new Vector2(x, y), Quaternion.identity);
        playerSpawnerClone.transform.parent = mazeOriginClone.transform;
        scr__GameMaster.playerSpawner = playerSpawnerClone;
    }

    private void setMazeToWorldOrigin()
    {
        mazeOriginClone.GetComponent<Transform>().position = new Vector2(0, 0);
    }

    /// <summary>
    /// Each cell has a 1-in-10 chance of an orb, because the upper bound of Random.Range is
    /// excluded.
    /// </summary>
    private void spawnItems(int locationx, int locationy)
    {
        int itemChance = Random.Range(0, 10);

        if (itemChance == 0)
        {
            orbClone = Instantiate(orbPrefab, new Vector2(locationx * tileGap, locationy * tileGap), Quaternion.identity);
            orbClone.transform.parent = mazeOriginClone.transform;
        }
    }

    /// <summary>
    /// Marks chosen cells as visited so that carving would pass around them. It must run after
    /// initGrid and before MazeCraving, since grid is set to null when carving ends. For example, 8
    /// cells per axis give lower = 2 and higher = 6.
    /// </summary>
    private void testing()
    {
        if (_mazeSize >= 11)
        {
            int lower_x = _gx_num / 4;
            int higher_x = _gx_num - lower_x;
            int lower_y = _gy_num / 4;
            int higher_y = _gy_num - lower_y;

            grid[lower_x, lower_y] = 1;
            grid[higher_x, lower_y] = 1;

            if (_mazeSize >= 21)
            {
                grid[lower_x, higher_y] = 1;
                grid[higher_x, higher_y] = 1;
            }
        }
    }
}
