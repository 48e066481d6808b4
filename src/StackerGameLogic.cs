using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//The stacking game: a row of blocks slides left and right, a tap stops it, and only the blocks resting on the row below stay.
//The game is played on the numbers below; the block and light images only show it.
public class StackerGameLogic : MonoBehaviour
{
    //Rows from the bottom, each with its block images by column
    [SerializeField] private List<BlockGrid> m_blockGrid;
    //Rows from the bottom, each with its left and right direction light
    [SerializeField] private List<LightImage> m_lightImages;

    [SerializeField] private int m_numberOfRows = 15;
    [SerializeField] private int m_numberOfColumns = 7;
    //Counted from 0, like the rows
    [SerializeField] private int m_minorPrizeRow = 10;
    [SerializeField] private int m_initialBlockCount = 3;
    //Columns per second
    [SerializeField] private float m_initialSpeed = 4f;
    [SerializeField] private float m_speedIncreasePerRow = 0.75f;
    //Seconds the player has to stop each row
    [SerializeField] private float m_rowTimeLimit = 10f;
    [SerializeField] private float m_fallTime = 1f;

    private StackerScript m_stackerScript;
    private GameState m_gameState = GameState.Instantiate;
    private Direction m_direction;

    private int m_currentRow;
    //The moving row, from its leftmost column
    private int m_blockStart, m_blockCount;
    //The row it has to rest on
    private int m_belowStart, m_belowCount;
    private float m_moveTimer, m_timeLeft;

    private void Start()
    {
        m_stackerScript = FindObjectOfType<StackerScript>();
    }

    private void OnEnable()
    {
        GameData.PlayForMajorPrizeClicked.AddListener(PlayForMajorPrize);
        GameData.ResetCurrentGame.AddListener(ResetGame);
    }

    private void OnDisable()
    {
        GameData.PlayForMajorPrizeClicked.RemoveListener(PlayForMajorPrize);
        GameData.ResetCurrentGame.RemoveListener(ResetGame);
    }

    public void StartGame()
    {
        ClearGrid();
        m_currentRow = 0;
        m_blockCount = m_initialBlockCount;
        // The first row rests on the floor, which is as wide as the grid
        m_belowStart = 0;
        m_belowCount = m_numberOfColumns;
        StartRow();
    }

    private void StartRow()
    {
        // Rows start from alternate sides
        if (m_currentRow % 2 == 0)
        {
            m_blockStart = 0;
            m_direction = Direction.Right;
        }
        else
        {
            m_blockStart = m_numberOfColumns - m_blockCount;
            m_direction = Direction.Left;
        }
        m_moveTimer = 0;
        m_timeLeft = m_rowTimeLimit;
        m_gameState = GameState.Sliding;
        ShowRow();
    }

    private void Update()
    {
        if (m_gameState != GameState.Sliding)
        {
            return;
        }

        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft <= 0)
        {
            m_gameState = GameState.GameOver;
            m_stackerScript.GameOver(true);
            return;
        }

        // The speed rises with every row
        m_moveTimer += Time.deltaTime * (m_initialSpeed + m_currentRow * m_speedIncreasePerRow);
        while (m_moveTimer >= 1)
        {
            m_moveTimer -= 1;
            MoveRow();
        }
    }

    private void MoveRow()
    {
        // The row turns back at either edge
        if (m_direction == Direction.Right && m_blockStart + m_blockCount >= m_numberOfColumns)
        {
            m_direction = Direction.Left;
        }
        else if (m_direction == Direction.Left && m_blockStart <= 0)
        {
            m_direction = Direction.Right;
        }
        m_blockStart += m_direction == Direction.Right ? 1 : -1;
        ShowRow();
    }

    //The tap: stops the moving row
    public void StopRow()
    {
        if (m_gameState != GameState.Sliding)
        {
            return;
        }
        m_gameState = GameState.Stop;

        int restingStart;
        int restingCount = GetOverlap(m_blockStart, m_blockCount, m_belowStart, m_belowCount, out restingStart);
        bool blocksFell = restingCount < m_blockCount;
        DropBlocks(restingStart, restingCount);

        m_belowStart = m_blockStart = restingStart;
        m_belowCount = m_blockCount = restingCount;
        ShowRow();

        if (restingCount == 0)
        {
            m_gameState = GameState.GameOver;
            m_stackerScript.GameOver(false);
        }
        else if (m_currentRow == m_numberOfRows - 1)
        {
            m_stackerScript.WonMajorPrize();
        }
        else if (m_currentRow == m_minorPrizeRow)
        {
            // Waits for the player to claim the minor prize or to play on for the major one
            m_gameState = GameState.Paused;
            m_stackerScript.WonMinorPrize();
        }
        else if (blocksFell)
        {
            m_gameState = GameState.Falling;
            this.WaitAndCall(m_fallTime, NextRow);
        }
        else
        {
            NextRow();
        }
    }

    /// <summary>
    /// The part of a row that rests on the row below: returns its block count (0 when nothing
    /// overlaps) and gives its first column. E.g. columns 2-4 over columns 3-5 leave 2 blocks from 3.
    /// </summary>
    private static int GetOverlap(int start, int count, int belowStart, int belowCount, out int overlapStart)
    {
        overlapStart = Mathf.Max(start, belowStart);
        int overlapEnd = Mathf.Min(start + count, belowStart + belowCount);
        return Mathf.Max(0, overlapEnd - overlapStart);
    }

    private void NextRow()
    {
        m_currentRow++;
        StartRow();
    }

    private void PlayForMajorPrize()
    {
        if (m_gameState == GameState.Paused)
        {
            NextRow();
        }
    }

    private void ResetGame()
    {
        StopAllCoroutines();
        ClearGrid();
        m_gameState = GameState.Instantiate;
    }

    private void ShowRow()
    {
        if (m_currentRow < m_blockGrid.Count)
        {
            List<Image> blocks = m_blockGrid[m_currentRow].coloumns;
            for (int column = 0; column < blocks.Count; column++)
            {
                blocks[column].enabled = column >= m_blockStart && column < m_blockStart + m_blockCount;
            }
        }

        // The light on the side the row is heading to is on while it slides
        if (m_currentRow < m_lightImages.Count)
        {
            List<Image> lights = m_lightImages[m_currentRow].coloumn;
            lights[0].enabled = m_gameState == GameState.Sliding && m_direction == Direction.Left;
            lights[1].enabled = m_gameState == GameState.Sliding && m_direction == Direction.Right;
        }
    }

    //The blocks of the moving row outside the resting part fall, shown by lifters from the pool
    private void DropBlocks(int restingStart, int restingCount)
    {
        LifterPoolManager lifterPool = LifterPoolManager.m_lifterPoolManagerInstance;
        if (!lifterPool || m_currentRow >= m_blockGrid.Count)
        {
            return;
        }

        List<Image> blocks = m_blockGrid[m_currentRow].coloumns;
        for (int column = m_blockStart; column < m_blockStart + m_blockCount && column < blocks.Count; column++)
        {
            if (column >= restingStart && column < restingStart + restingCount)
            {
                continue;
            }

            GameObject lifter = lifterPool.GetObjectFromPool();
            if (lifter)
            {
                lifter.transform.SetParent(blocks[column].transform.parent, false);
                lifter.transform.position = blocks[column].transform.position;
                lifter.SetActive(true);
                this.WaitAndCall(m_fallTime, () => lifter.SetActive(false));
            }
        }
    }

    private void ClearGrid()
    {
        foreach (BlockGrid row in m_blockGrid)
        {
            foreach (Image block in row.coloumns)
            {
                block.enabled = false;
            }
        }

        foreach (LightImage row in m_lightImages)
        {
            foreach (Image light in row.coloumn)
            {
                light.enabled = false;
            }
        }

        if (LifterPoolManager.m_lifterPoolManagerInstance)
        {
            LifterPoolManager.m_lifterPoolManagerInstance.MakeEntirePoolInactive();
        }
    }
}
