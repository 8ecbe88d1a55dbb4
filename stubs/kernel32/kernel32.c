/*
 * Stand-in for the Windows kernel32 GetPrivateProfileString call, written for
 * running the program on Linux. It reads one key of one [section] of an INI
 * file.
 *
 * Build: gcc -shared -fPIC -o libkernel32.so kernel32.c
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define LINE_MAX_LEN 1024

/* Cuts leading and trailing white space (including CR/LF) off s in place. */
static char *trim(char *s)
{
    size_t n;

    while (isspace((unsigned char)*s))
        s++;
    n = strlen(s);
    while (n > 0 && isspace((unsigned char)s[n - 1]))
        n--;
    s[n] = '\0';
    return s;
}

static int same_name(const char *a, const char *b)
{
    while (*a != '\0' && tolower((unsigned char)*a) == tolower((unsigned char)*b)) {
        a++;
        b++;
    }
    return tolower((unsigned char)*a) == tolower((unsigned char)*b);
}

/* Copies the value of key in [section] of f into out; returns 1 if found. */
static int find_value(FILE *f, const char *section, const char *key, char *out)
{
    char line[LINE_MAX_LEN];
    int in_section = 0;

    while (fgets(line, sizeof line, f) != NULL) {
        char *s, *eq;
        int c;

        if (strchr(line, '\n') == NULL)    /* drop the rest of an over-long line */
            while ((c = fgetc(f)) != EOF && c != '\n')
                ;
        s = trim(line);
        if (*s == '\0' || *s == ';' || *s == '#')
            continue;
        if (*s == '[') {
            char *end = strchr(s, ']');

            if (end != NULL) {
                *end = '\0';
                in_section = same_name(trim(s + 1), section);
            }
            continue;
        }
        if (in_section && (eq = strchr(s, '=')) != NULL) {
            *eq = '\0';
            if (same_name(trim(s), key)) {
                strcpy(out, trim(eq + 1));
                return 1;
            }
        }
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *retVal, int size, const char *filePath)
{
    char value[LINE_MAX_LEN];
    const char *src = def != NULL ? def : "";
    char *path, *q;
    FILE *f;
    size_t n;

    if (retVal == NULL || size <= 0)
        return 0;
    if (section != NULL && key != NULL && filePath != NULL
        && (path = malloc(strlen(filePath) + 1)) != NULL) {
        strcpy(path, filePath);
        for (q = path; *q != '\0'; q++)
            if (*q == '\\')
                *q = '/';
        if ((f = fopen(path, "r")) != NULL) {
            if (find_value(f, section, key, value))
                src = value;
            fclose(f);
        }
        free(path);
    }
    n = strlen(src);
    if (n > (size_t)size - 1)
        n = (size_t)size - 1;
    memcpy(retVal, src, n);
    retVal[n] = '\0';
    return (int)n;
}
