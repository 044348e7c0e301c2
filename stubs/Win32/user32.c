/* Stand-in for user32.dll, which Mono does not have: the calls on the client's start and connect path and its
 * check-box tree.
 * Built as libuser32.so beside the programs, where Mono looks for "user32.dll" (see README, "Stand-ins").
 * There are no Windows windows here to shape. */
#include <stdlib.h>

/* SetWindowRgn: the window keeps its rectangle. Nonzero = success, as Windows answers for a window it shaped. */
int SetWindowRgn(void *hWnd, void *hRgn, int bRedraw)
{
    (void)hWnd; (void)hRgn; (void)bRedraw;
    return 1;
}

/* FindWindow: no window of that class and title exists here (the tray program cbsmti.exe does not run); 0 is
 * Windows' answer for "not found", so MainForm's CloseWindow sends nothing. */
int FindWindow(const char *className, const char *windowName)
{
    (void)className; (void)windowName;
    return 0;
}

/* SendMessage: of the messages the programs send, only CBTreeView's tree-item state messages reach a window here
 * (TVM_GETITEMA, TVM_SETITEMA with TVIF_STATE). Mono's TreeView keeps no native items, so this keeps the state
 * bits set per window and item; an item never set has state image 1, the check box every item of a tree view
 * with check boxes starts with. Any other message (MainForm's WM_CLOSE to a window FindWindow did not find)
 * reaches no window and answers 0. */
#define TVM_GETITEMA 4364
#define TVM_SETITEMA 4365
#define TVIF_STATE 8

typedef struct { unsigned mask; void *hItem; unsigned state; unsigned stateMask; } TVITEMA;
typedef struct { void *hWnd; void *hItem; unsigned state; } ItemState;

static ItemState *items;
static int itemCount, itemCapacity;

static ItemState *FindItem(void *hWnd, void *hItem, int add)
{
    for (int i = 0; i < itemCount; i++)
        if (items[i].hWnd == hWnd && items[i].hItem == hItem) return &items[i];
    if (!add) return 0;
    if (itemCount == itemCapacity) {
        ItemState *grown = realloc(items, sizeof(ItemState) * (itemCapacity ? itemCapacity * 2 : 64));
        if (!grown) return 0;
        items = grown;
        itemCapacity = itemCapacity ? itemCapacity * 2 : 64;
    }
    items[itemCount] = (ItemState){ hWnd, hItem, 1u << 12 };
    return &items[itemCount++];
}

long SendMessage(void *hWnd, unsigned msg, unsigned long wParam, void *lParam)
{
    TVITEMA *tv = lParam;
    ItemState *item;
    (void)wParam;
    if (!hWnd || !tv || (msg != TVM_GETITEMA && msg != TVM_SETITEMA) || !(tv->mask & TVIF_STATE)) return 0;
    item = FindItem(hWnd, tv->hItem, msg == TVM_SETITEMA);
    if (msg == TVM_SETITEMA) {
        if (!item) return 0;
        item->state = (item->state & ~tv->stateMask) | (tv->state & tv->stateMask);
    } else {
        tv->state = (item ? item->state : 1u << 12) & tv->stateMask;
    }
    return 1;
}
