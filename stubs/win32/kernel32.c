/* Stand-in for the INI functions of Windows' kernel32.dll (GetPrivateProfileString, WritePrivateProfileString),
 * for programs run under Mono, which looks for libkernel32.so beside the program. Strings are UTF-8 (Mono's
 * marshalling of ANSI strings); sections and keys match case-insensitively; values are trimmed. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *trim(char *s)
{
    while (*s && isspace((unsigned char)*s)) s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

static char *read_all(const char *file)
{
    FILE *f = fopen(file, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = 0;
    fclose(f);
    return buf;
}

/* Finds key in section: returns a malloc'd copy of its value, or NULL. */
static char *lookup(const char *file, const char *section, const char *key)
{
    char *text = read_all(file), *result = NULL;
    if (!text) return NULL;
    int in = 0;
    for (char *line = strtok(text, "\r\n"); line; line = strtok(NULL, "\r\n")) {
        char *t = trim(line);
        if (*t == '[') {
            char *end = strchr(t, ']');
            if (end) *end = 0;
            in = strcasecmp(trim(t + 1), section) == 0;
        } else if (in && *t != ';') {
            char *eq = strchr(t, '=');
            if (!eq) continue;
            *eq = 0;
            if (strcasecmp(trim(t), key) == 0) { result = strdup(trim(eq + 1)); break; }
        }
    }
    free(text);
    return result;
}

long long GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    char *value = (section && key && file) ? lookup(file, section, key) : NULL;
    const char *src = value ? value : (def ? def : "");
    if (size <= 0) { free(value); return 0; }
    strncpy(ret, src, size - 1);
    ret[size - 1] = 0;
    free(value);
    return (long long)strlen(ret);
}

/* Sets key=value in section (creating both as needed); a NULL value removes the key. */
long long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    if (!section || !key || !file) return 0;
    char *text = read_all(file);
    FILE *out = fopen(file, "wb");
    if (!out) { free(text); return 0; }
    int in = 0, done = 0;
    if (text) {
        char *p = text;
        while (*p) {
            char *nl = strpbrk(p, "\r\n");
            size_t len = nl ? (size_t)(nl - p) : strlen(p);
            char *line = strndup(p, len), *t = trim(line);
            p += len;
            while (*p == '\r' || *p == '\n') p++;
            if (*t == '[') {
                if (in && !done && value) { fprintf(out, "%s=%s\n", key, value); done = 1; }
                char *copy = strdup(t), *end = strchr(copy, ']');
                if (end) *end = 0;
                in = strcasecmp(trim(copy + 1), section) == 0;
                free(copy);
            } else if (in && !done) {
                char *eq = strchr(t, '=');
                if (eq) {
                    char *k = strndup(t, eq - t);
                    int same = strcasecmp(trim(k), key) == 0;
                    free(k);
                    if (same) {
                        if (value) fprintf(out, "%s=%s\n", key, value);
                        done = 1;
                        free(line);
                        continue;
                    }
                }
            }
            fprintf(out, "%s\n", t);
            free(line);
        }
    }
    if (!done && value) {
        if (!in) fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    fclose(out);
    free(text);
    return 1;
}
