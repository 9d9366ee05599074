/* Stand-in for user32.dll on X11: the three calls that Program.cs imports. */
#include <X11/Xlib.h>
#include <string.h>

Window FindWindow(const unsigned short *cls, const unsigned short *title)
{
    char want[1024], *p = want, *name;
    Window root, parent, *kids, found = 0;
    unsigned int n, i;
    Display *d = XOpenDisplay(NULL);
    for (; *title && p < want + sizeof want - 4; title++)
    {
        if (*title < 0x80) *p++ = *title;
        else if (*title < 0x800) *p++ = 0xC0 | *title >> 6, *p++ = 0x80 | (*title & 63);
        else *p++ = 0xE0 | *title >> 12, *p++ = 0x80 | (*title >> 6 & 63), *p++ = 0x80 | (*title & 63);
    }
    *p = 0;
    if (!d) return 0;
    if (XQueryTree(d, DefaultRootWindow(d), &root, &parent, &kids, &n))
    {
        for (i = 0; i < n && !found; i++)
        {
            if (XFetchName(d, kids[i], &name))
            {
                if (!strcmp(name, want)) found = kids[i];
                XFree(name);
            }
        }
        XFree(kids);
    }
    XCloseDisplay(d);
    return found;
}

int ShowWindow(Window w, int cmd)
{
    Display *d = XOpenDisplay(NULL);
    if (!d) return 0;
    XMapRaised(d, w);
    XCloseDisplay(d);
    return 1;
}

int SetForegroundWindow(Window w)
{
    Display *d = XOpenDisplay(NULL);
    if (!d) return 0;
    XRaiseWindow(d, w);
    XSetInputFocus(d, w, RevertToParent, CurrentTime);
    XCloseDisplay(d);
    return 1;
}
