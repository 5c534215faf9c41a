/* Stand-in for InternetGetConnectedState of Windows' wininet.dll (056's HtmlRequstHelper, and 006's copy of it),
 * for programs run under Mono, which looks for libwininet.so beside the program: this machine counts as
 * connected (the services the plug-ins call are the local stand-ins). */
int InternetGetConnectedState(int flags, int reserved) /* the callers pass the flags by value (0) */
{
    return 1;
}
