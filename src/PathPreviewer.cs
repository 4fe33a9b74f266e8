/*
 * Builds and clears the on-board preview of the cells a special chip would clear. PreviewPath and
 * PreviewBombArea walk lines or a fixed area through GameController slots and place one pooled
 * highlight per cell. A special chip found on that path is handed to TryToPreviewPath with the
 * perpendicular direction, so previews chain from chip to chip. The queue, the highlight array and
 * isSet together are the preview state. CancelPreview returns every highlight to the pool,
 * unhighlights the queued chips and clears the per-slot flag so the next preview starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

using MasterChief;

public class PathPreviewer
{
    /// <summary>
    /// Special chips already asked to preview during the current preview; CancelPreview empties it.
    /// </summary>
    Queue<Chip> pendingSpecialChip;
    /// <summary>
    /// One entry per board cell at index row * maxCol + col, for example col 2, row 3 on a 9-column
    /// board gives 29; null means that cell has no highlight yet, which keeps highlights from being
    /// placed twice.
    /// </summary>
    GameObject[] hightlightArray;
    int maxCol;
    int maxRow;
    /// <summary>
    /// True once something has been previewed, so CancelPreview can return at once when nothing is
    /// shown.
    /// </summary>
    bool isSet;

    public PathPreviewer(int _maxCol, int _maxRow)
    {
        pendingSpecialChip = new Queue<Chip> (15);
        hightlightArray = new GameObject[100];
        maxCol = _maxCol;
        maxRow = _maxRow;
        isSet = false;
    }

    /// <summary>
    /// Nhận request preview special chip
    /// </summary>
    /// <param name="specialChip"></param>
    public void TryToPreviewPath(Chip specialChip, SwipeDirection direction)
    {
        // The Contains check means each chip is queued and asked to preview at most once until
        // CancelPreview, which stops two special chips on each other's paths from requesting each
        // other again and again.
        if (pendingSpecialChip.Contains(specialChip) == false)
        {
            pendingSpecialChip.Enqueue(specialChip);
            specialChip.PreviewClearPath(direction, false);
        }
    }

    public void PreviewPath(int col, int row, SwipeDirection direction, bool isMultilineBreakChip = false,
                                bool isCenterMulti = false, bool isTopOrRightCenterMultiline = false)
    {
        // The one-sided directions pass all three multiline flags; Vertical and Horizontal pass
        // only isMultilineBreakChip, so their halves run with the other two flags false.
        switch (direction)
        {
            case SwipeDirection.ToLeft:
                PreviewLeftLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case SwipeDirection.ToRight:
                PreviewRightLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case SwipeDirection.ToTop:
                PreviewTopLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case SwipeDirection.ToBottom:
                PreviewBottomLine(col, row, isMultilineBreakChip, isCenterMulti, isTopOrRightCenterMultiline);
                break;
            case SwipeDirection.Vertical:
                PreviewVerticalLine(col, row, isMultilineBreakChip);
                break;
            case SwipeDirection.Horizontal:
                PreviewHorizontalLine(col, row, isMultilineBreakChip);
                break;
        }

        isSet = true;
    }

    /// <summary>
    /// Clear preview
    /// </summary>
    public void CancelPreview()
    {
        if (isSet == false)
        {
            return;
        }

        // Walks the whole array rather than the board, because highlights can come from line
        // previews, bomb areas or HighlightOneSlot alike.
        for (int i = 0; i < hightlightArray.Length; i++)
        {
            if (hightlightArray[i] != null)
            {
                Singleton<GameController>.Instance.Pooler.DestroySlotHighlight(hightlightArray[i]);
                hightlightArray[i] = null;
            }
        }

        while (pendingSpecialChip.Count > 0)
        {
            Chip chip = pendingSpecialChip.Dequeue();
            chip.Highlight(false);
        }

        // Clears the flag on every board cell, including cells that were never highlighted, since
        // the highlights above no longer say which slots were marked.
        for (int i = 0; i < maxCol; i++)
        {
            for (int j = 0; j < maxRow; j++)
            {
                Slot slot = Singleton<GameController>.Instance.GetSlot(i, j);
                if (slot != null)
                {
                    slot.isPreviewingPathClear = false;
                }
            }
        }

        isSet = false;
    }

    public void HighlightOneSlot(Slot slot)
    {
        // Uses the same row * maxCol + col index as the line walks, so a cell already highlighted
        // by a path is not given a second highlight.
        int position = slot.row * maxCol + slot.col;
        if (hightlightArray[position] == null)
        {
            slot.isPreviewingPathClear = true;
            hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
            isSet = true;
        }
    }

    /// <summary>
    /// Walks the row from curCol - 1 down to column 0; the starting cell itself is never
    /// highlighted.
    /// </summary>
    void PreviewLeftLine(int curCol, int curRow, bool isMultilineBreakChip = false,
                             bool isCenterMulti = false, bool isTopCenterMultiline = false)
    {
        // A slot holding a special-chip obstacle stops the walk. For a multiline, non-center line,
        // a special-chip obstacle in the top neighbor (or the bottom neighbor when
        // isTopCenterMultiline) also stops it. Null slots and drop-through obstacles are skipped
        // without stopping it.
        for (int i = (curCol - 1); i >= 0; i--)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);

            if (isMultilineBreakChip && isCenterMulti == false)
            {
                if (isTopCenterMultiline)
                {
                    if (slot != null && slot.BottomNeighbor() != null && slot.BottomNeighbor().obstacle != null
                        && slot.BottomNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
                else
                {
                    if (slot != null && slot.TopNeighbor() != null && slot.TopNeighbor().obstacle != null
                        && slot.TopNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
            }


            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
            {
                break;
            }
            if (slot == null || (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough()))
            {
                continue;
            }

            // A special chip on a horizontal path is asked to preview vertically, so the preview
            // branches at right angles.
            if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                TryToPreviewPath(slot.chip, SwipeDirection.Vertical);
            }

            // The cell index is computed from the row and the walked column, the same scheme that
            // HighlightOneSlot and CancelPreview use.
            int position = curRow * maxCol + i;
            if (hightlightArray[position] == null)
            {
                slot.isPreviewingPathClear = true;
                hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
            }

        }
    }
    
    /// <summary>
    /// Mirror of PreviewLeftLine, walking from curCol + 1 up to maxCol - 1 with the same stop, skip
    /// and chaining rules.
    /// </summary>
    void PreviewRightLine(int curCol, int curRow, bool isMultilineBreakChip = false,
                             bool isCenterMulti = false, bool isTopCenterMultiline = false)
    {
        for (int i = (curCol + 1); i < maxCol; i++)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(i, curRow);

            if (isMultilineBreakChip && isCenterMulti == false)
            {
                if (isTopCenterMultiline)
                {
                    if (slot != null && slot.BottomNeighbor() != null && slot.BottomNeighbor().obstacle != null
                        && slot.BottomNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
                else
                {
                    if (slot != null && slot.TopNeighbor() != null && slot.TopNeighbor().obstacle != null
                        && slot.TopNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
            }

            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
            {
                break;
            }
            if (slot == null || (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough()))
            {
                continue;
            }

            if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                TryToPreviewPath(slot.chip, SwipeDirection.Vertical);
            }

            int position = curRow * maxCol + i;
            if (hightlightArray[position] == null)
            {
                slot.isPreviewingPathClear = true;
                hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
            }
        }
    }
    
    /// <summary>
    /// Walks the column from curRow + 1 up to maxRow - 1. A multiline, non-center line checks the
    /// right neighbor, or the left neighbor when isRightCenterMultiline, and stops there on a
    /// special-chip obstacle.
    /// </summary>
    void PreviewTopLine(int curCol, int curRow, bool isMultilineBreakChip = false,
                             bool isCenterMulti = false, bool isRightCenterMultiline = false)
    {
        for (int i = (curRow + 1); i < maxRow; i++)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);

            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
            {
                break;
            }

            if (isMultilineBreakChip && isCenterMulti == false)
            {
                if (isRightCenterMultiline)
                {
                    if (slot != null && slot.LeftNeighbor() != null && slot.LeftNeighbor().obstacle != null
                        && slot.LeftNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
                else
                {
                    if (slot != null && slot.RightNeighbor() != null && slot.RightNeighbor().obstacle != null
                        && slot.RightNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
            }
            if (slot == null || (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough()))
            {
                continue;
            }

            // A special chip on a vertical path is asked to preview horizontally.
            if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                TryToPreviewPath(slot.chip, SwipeDirection.Horizontal);
            }

            // Here i is the row, so the index is i * maxCol + curCol.
            int position = i * maxCol + curCol;
            if (hightlightArray[position] == null)
            {
                slot.isPreviewingPathClear = true;
                hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
            }
        }
    }
    
    /// <summary>
    /// Mirror of PreviewTopLine, walking from curRow - 1 down to row 0.
    /// </summary>
    void PreviewBottomLine(int curCol, int curRow, bool isMultilineBreakChip = false,
                             bool isCenterMulti = false, bool isRightCenterMultiline = false)
    {
        for (int i = (curRow - 1); i >= 0; i--)
        {
            Slot slot = Singleton<GameController>.Instance.GetSlot(curCol, i);

            if (isMultilineBreakChip && isCenterMulti == false)
            {
                if (isRightCenterMultiline)
                {
                    if (slot != null && slot.LeftNeighbor() != null && slot.LeftNeighbor().obstacle != null
                        && slot.LeftNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
                else
                {
                    if (slot != null && slot.RightNeighbor() != null && slot.RightNeighbor().obstacle != null
                        && slot.RightNeighbor().obstacle.IsObstacleSpecialChip())
                    {
                        break;
                    }
                }
            }


            if (slot != null && slot.obstacle != null && slot.obstacle.IsObstacleSpecialChip())
            {
                break;
            }
            if (slot == null || (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough()))
            {
                continue;
            }

            if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
            {
                TryToPreviewPath(slot.chip, SwipeDirection.Horizontal);
            }

            int position = i * maxCol + curCol;
            if (hightlightArray[position] == null)
            {
                slot.isPreviewingPathClear = true;
                hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
            }
        }
    }

    /// <summary>
    /// Covers the whole column except the starting cell, as the two halves start one row above and
    /// one row below it.
    /// </summary>
    void PreviewVerticalLine(int col, int row, bool isMultilineBreakChip = false)
    {
        PreviewTopLine(col, row, isMultilineBreakChip);
        PreviewBottomLine(col, row, isMultilineBreakChip);
    }

    /// <summary>
    /// Covers the whole row except the starting cell, as the two halves start one column left and
    /// one column right of it.
    /// </summary>
    void PreviewHorizontalLine(int col, int row, bool isMultilineBreakChip = false)
    {
        PreviewLeftLine(col, row, isMultilineBreakChip);
        PreviewRightLine(col, row, isMultilineBreakChip);
    }

    /// <summary>
    /// Highlights 12 cells: two steps each way along the row and the column, plus the four diagonal
    /// neighbors, i.e. every cell within Manhattan distance 2 except the center. Special chips on
    /// the row cells chain vertically and those on the column cells chain horizontally. The
    /// diagonals below the center (row - 1) chain horizontally and those above it chain vertically.
    /// </summary>
    public void PreviewBombArea(int col, int row, SwipeDirection direction)
    {
        PreviewSlot(col - 1, row, SwipeDirection.Vertical);
        PreviewSlot(col - 2, row, SwipeDirection.Vertical);
        PreviewSlot(col + 1, row, SwipeDirection.Vertical);
        PreviewSlot(col + 2, row, SwipeDirection.Vertical);
        PreviewSlot(col, row - 1, SwipeDirection.Horizontal);
        PreviewSlot(col, row - 2, SwipeDirection.Horizontal);
        PreviewSlot(col, row + 1, SwipeDirection.Horizontal);
        PreviewSlot(col, row + 2, SwipeDirection.Horizontal);

        PreviewSlot(col - 1, row - 1, SwipeDirection.Horizontal);
        PreviewSlot(col - 1, row + 1, SwipeDirection.Vertical);
        PreviewSlot(col + 1, row - 1, SwipeDirection.Horizontal);
        PreviewSlot(col + 1, row + 1, SwipeDirection.Vertical);

        isSet = true;
    }

    /// <summary>
    /// Cells off the board are expected to come back as null from GetSlot; the index below is only
    /// used after that check.
    /// </summary>
    void PreviewSlot(int col, int row, SwipeDirection direction)
    {
        Slot slot = Singleton<GameController>.Instance.GetSlot(col, row);
        // Unlike the line walks, a single cell has nothing beyond it to stop, so only missing
        // slots and drop-through obstacles are ignored.
        if (slot == null || (slot != null && slot.obstacle != null && slot.obstacle.IsChipCanDropThrough()))
        {
            return;
        }

        if (slot.chip != null && slot.chip.GetChipCategory() == ChipCategory.SpeicialChip)
        {
            TryToPreviewPath(slot.chip, direction);
        }

        int position = row * maxCol + col;
        if (hightlightArray[position] == null)
        {
            slot.isPreviewingPathClear = true;
            hightlightArray[position] = Singleton<GameController>.Instance.Pooler.InstantiateSlotHighlight(slot.transform.position);
        }
    }
}
