/* Stand-in for iWebNet2.exe, the local web service that serves the epTools H5 PDF signing viewer (060, 064) on
 * localhost:30000. It is a native program so that it runs under its own process name (the drivers look for "iWebNet2").
 * It answers GET /generic/web/viewer.html with the viewer page (whose script the browser-engine stand-in has) and GET /<path> with the file <path> below its
 * own folder (the drivers' workspace copies); anything else is 404. PUT /<path> (the viewer page saving a signed file)
 * writes the body over the existing file <path> below its folder. Arguments ("PDFType=200://CAType=267") are ignored.
 * It keeps none of its starter's standard streams and ends with its starter (the process linker may not outlive it), at
 * once and under another name: an ended process stays listed until the system collects it, and the drivers would take
 * it for a running service. */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <libgen.h>
#include <netinet/in.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/prctl.h>
#include <sys/socket.h>
#include <unistd.h>

static const char *viewer = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>epTools viewer</title></head>"
                            "<body><div id=\"viewerContainer\"></div></body></html>";

static pid_t starter;

/* Every second and when the starter ends: end once the starter has gone. */
static void check_starter(int sig)
{
    if (getppid() != starter) {
        prctl(PR_SET_NAME, "iWebNet2-ended");
        _exit(0);
    }
    alarm(1);
}

static void reply(int c, const char *status, const char *type, const char *body, long length)
{
    char head[256];
    int n = snprintf(head, sizeof head, "HTTP/1.1 %s\r\nContent-Type: %s\r\nContent-Length: %ld\r\nConnection: close\r\n\r\n", status, type, length);
    write(c, head, n);
    if (length > 0) write(c, body, length);
}

int main(int argc, char **argv)
{
    starter = getppid();
    struct sigaction watch = {0};
    watch.sa_handler = check_starter;
    watch.sa_flags = SA_RESTART;
    sigaction(SIGALRM, &watch, NULL);
    prctl(PR_SET_PDEATHSIG, SIGALRM);
    alarm(1);
    freopen("/dev/null", "r", stdin);
    freopen("/dev/null", "w", stdout);
    freopen("/dev/null", "w", stderr);
    char root[4096], exe[4096];
    ssize_t len = readlink("/proc/self/exe", exe, sizeof exe - 1);
    if (len < 0) return 1;
    exe[len] = 0;
    strcpy(root, dirname(exe));

    int s = socket(AF_INET, SOCK_STREAM, 0), on = 1;
    setsockopt(s, SOL_SOCKET, SO_REUSEADDR, &on, sizeof on);
    struct sockaddr_in a = {0};
    a.sin_family = AF_INET;
    a.sin_port = htons(30000);
    a.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    if (bind(s, (struct sockaddr *)&a, sizeof a) < 0 || listen(s, 16) < 0) return 1;
    for (;;) {
        int c = accept(s, NULL, NULL);
        if (c < 0) continue;
        char req[4096] = {0}, path[2048] = {0}, method[8] = {0};
        ssize_t got = read(c, req, sizeof req - 1);
        if (got < 0) got = 0;
        if (sscanf(req, "%7s %2047s", method, path) != 2 || (strcmp(method, "GET") && strcmp(method, "PUT"))) { reply(c, "400 Bad Request", "text/plain", "", 0); close(c); continue; }
        char *q = strchr(path, '?');
        if (q) *q = 0;
        if (strcmp(method, "PUT") == 0) {
            char file[8192];
            snprintf(file, sizeof file, "%s%s", root, path);
            char *end = strstr(req, "\r\n\r\n"), *len = strcasestr(req, "\r\nContent-Length:");
            FILE *f = strstr(path, "..") || !end || !len || access(file, F_OK) ? NULL : fopen(file, "wb");
            if (!f) reply(c, "404 Not Found", "text/plain", "", 0);
            else {
                long left = atol(len + 17);
                end += 4;
                long first = (long)(got - (end - req));
                if (first > left) first = left;
                fwrite(end, 1, first, f);
                left -= first;
                char buf[65536];
                while (left > 0) {
                    ssize_t n = read(c, buf, left < (long)sizeof buf ? left : (long)sizeof buf);
                    if (n <= 0) break;
                    fwrite(buf, 1, n, f);
                    left -= n;
                }
                fclose(f);
                reply(c, left ? "400 Bad Request" : "200 OK", "text/plain", "", 0);
            }
        } else if (strcmp(path, "/generic/web/viewer.html") == 0) {
            reply(c, "200 OK", "text/html; charset=utf-8", viewer, (long)strlen(viewer));
        } else {
            char file[8192];
            snprintf(file, sizeof file, "%s%s", root, path);
            FILE *f = strstr(path, "..") ? NULL : fopen(file, "rb");
            if (!f) reply(c, "404 Not Found", "text/plain", "", 0);
            else {
                fseek(f, 0, SEEK_END);
                long n = ftell(f);
                fseek(f, 0, SEEK_SET);
                char *body = malloc(n > 0 ? n : 1);
                n = (long)fread(body, 1, n, f);
                fclose(f);
                reply(c, "200 OK", "application/octet-stream", body, n);
                free(body);
            }
        }
        close(c);
    }
}
