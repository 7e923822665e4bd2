/*
 * A stand-in for user32's SendMessage, for the program under Mono on Linux (the program's
 * .config maps it here with dllmap). The program sends one message through it: the map tree
 * (App.MapTree.EditableTreeView) asks the native tree control for double buffering
 * (TVM_SETEXTENDEDSTYLE). Mono's tree control is not a native Windows control and draws
 * itself, so there is nothing to set: the call does nothing and returns 0, as Windows does for
 * this message.
 */
#include <stdint.h>

intptr_t SendMessage(void *window, int message, intptr_t wparam, intptr_t lparam)
{
    (void)window;
    (void)message;
    (void)wparam;
    (void)lparam;
    return 0;
}
