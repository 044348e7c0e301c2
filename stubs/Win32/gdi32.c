/* Stand-in for gdi32.dll, which Mono does not have: only the calls on the client's start and connect path.
 * Built as libgdi32.so beside the programs, where Mono looks for "gdi32.dll" (see README, "Stand-ins"). */
#include <stdlib.h>

typedef struct { int x, y; } POINT;
typedef struct { int count; int fillMode; POINT points[]; } REGION;

/* CreatePolygonRgn: keeps the polygon and returns it as the region's handle (NULL when it has no points, as
 * Windows fails then); nothing here draws with it. */
void *CreatePolygonRgn(const POINT *lppt, int cPoints, int fnPolyFillMode)
{
    REGION *rgn;
    int i;
    if (lppt == NULL || cPoints < 1)
        return NULL;
    rgn = malloc(sizeof(REGION) + sizeof(POINT) * (size_t)cPoints);
    if (rgn == NULL)
        return NULL;
    rgn->count = cPoints;
    rgn->fillMode = fnPolyFillMode;
    for (i = 0; i < cPoints; i++)
        rgn->points[i] = lppt[i];
    return rgn;
}
