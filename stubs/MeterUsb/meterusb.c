/*
 * Stand-in for the meter SDK (MeterUsb.dll) and the meter behind it, written
 * for running the program on Linux.
 *
 * The meter's memory is the text file named by METERUSB_MEMORY:
 *   # comment
 *   meter <protocol version 1|2> <device type number> <model text>
 *   <yyyy-MM-dd HH:mm> <value in mg/dL> <meal type 0|1|2>   (newest first)
 * The file is read again on every call. METERUSB_BTCOM holds the COM number
 * the meter answers on over Bluetooth.
 *
 * Build: gcc -shared -fPIC -o libMeterUsb.so meterusb.c
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_READINGS 500
#define MODEL_MAX 63
#define LINE_MAX_LEN 255

static const char dll_version[] = "MeterUsb stand-in 1.0";

struct meter {
    int version;
    unsigned int type;
    char model[MODEL_MAX + 1];
    int count;
};

struct reading {
    int year, month, day, hour, minute, value, meal;
};

/* Reads the whole memory file into a NUL-terminated buffer, or NULL. */
static char *read_memory(void)
{
    const char *path = getenv("METERUSB_MEMORY");
    FILE *f;
    char *buf;
    long len;

    if (path == NULL || (f = fopen(path, "rb")) == NULL)
        return NULL;
    if (fseek(f, 0, SEEK_END) != 0 || (len = ftell(f)) < 0
        || fseek(f, 0, SEEK_SET) != 0 || (buf = malloc(len + 1)) == NULL) {
        fclose(f);
        return NULL;
    }
    len = (long)fread(buf, 1, len, f);
    buf[len] = '\0';
    fclose(f);
    return buf;
}

/* Copies one line of p into line (without CR/LF and trailing blanks) and
 * returns the length of the line in p including its '\n'. */
static size_t take_line(const char *p, char *line)
{
    size_t len = strcspn(p, "\n");
    size_t n = len < LINE_MAX_LEN ? len : LINE_MAX_LEN;

    memcpy(line, p, n);
    while (n > 0 && (line[n - 1] == '\r' || line[n - 1] == ' ' || line[n - 1] == '\t'))
        n--;
    line[n] = '\0';
    return p[len] == '\n' ? len + 1 : len;
}

static int is_comment(const char *line)
{
    line += strspn(line, " \t");
    return line[0] == '#';
}

static int is_meter_line(const char *line)
{
    line += strspn(line, " \t");
    return strncmp(line, "meter", 5) == 0
        && (line[5] == ' ' || line[5] == '\t' || line[5] == '\0');
}

/* Loads the meter description and, when r is not NULL, reading number want.
 * Returns 0, or -1 when there is no memory file. */
static int load_meter(struct meter *m, unsigned int want, struct reading *r)
{
    char line[LINE_MAX_LEN + 1];
    char *buf = read_memory();
    const char *p;

    memset(m, 0, sizeof *m);
    if (buf == NULL)
        return -1;
    for (p = buf; *p != '\0'; ) {
        struct reading t;

        p += take_line(p, line);
        if (is_comment(line))
            continue;
        if (is_meter_line(line)) {
            int n = 0;
            const char *model;

            if (sscanf(line, " meter %d %u%n", &m->version, &m->type, &n) < 2)
                continue;
            model = line + n;
            model += strspn(model, " \t");
            strncpy(m->model, model, MODEL_MAX);
            m->model[MODEL_MAX] = '\0';
        } else if (sscanf(line, "%d-%d-%d %d:%d %d %d", &t.year, &t.month, &t.day,
                          &t.hour, &t.minute, &t.value, &t.meal) == 7
                   && m->count < MAX_READINGS) {
            if (r != NULL && (unsigned int)m->count == want)
                *r = t;
            m->count++;
        }
    }
    free(buf);
    return 0;
}

static int year_base(int version)
{
    return version == 2 ? 2010 : 2000;
}

static int bt_com(void)
{
    const char *s = getenv("METERUSB_BTCOM");

    return s == NULL ? -1 : atoi(s);
}

int SearchMeter(int nSearchType, int nBtCom)
{
    struct meter m;

    if (load_meter(&m, 0, NULL) != 0)
        return 0;
    if (nSearchType == 0)
        return ((m.version & 0x0F) << 4) | 1;
    if (nSearchType == 1 && getenv("METERUSB_BTCOM") != NULL && nBtCom == bt_com())
        return ((m.version & 0x0F) << 4) | 3;
    return 0;
}

int QueryBTSerial(unsigned char *bufferCom)
{
    if (getenv("METERUSB_BTCOM") == NULL)
        return 0;
    if (bufferCom != NULL)
        bufferCom[0] = (unsigned char)bt_com();
    return 1;
}

unsigned int QueryMeterModel(void)
{
    struct meter m;

    load_meter(&m, 0, NULL);
    return m.type;
}

unsigned int QueryMeterModelStr(unsigned char *buf)
{
    struct meter m;
    size_t len;

    load_meter(&m, 0, NULL);
    len = strlen(m.model);
    if (buf != NULL)
        memcpy(buf, m.model, len);
    return (unsigned int)len;
}

int QueryMeterActualRecord(void)
{
    struct meter m;

    load_meter(&m, 0, NULL);
    return m.count;
}

int QueryMeterYearSINCE(void)
{
    struct meter m;

    if (load_meter(&m, 0, NULL) != 0)
        return 0;
    return year_base(m.version);
}

int QueryRecDataSize(void)
{
    return 5;
}

int QueryRecordBuf(unsigned char *buf, unsigned int nIndex)
{
    struct meter m;
    struct reading r;
    int year;

    if (load_meter(&m, nIndex, &r) != 0 || nIndex >= (unsigned int)m.count || buf == NULL)
        return -1;
    year = r.year - year_base(m.version);
    buf[0] = (unsigned char)((year & 0x3F) | ((r.meal & 0x03) << 6));
    buf[1] = (unsigned char)(((r.month & 0x0F) << 4) | (r.hour & 0x0F));
    buf[2] = (unsigned char)((r.day & 0x1F) | ((r.hour & 0x10) << 3));
    buf[3] = (unsigned char)(r.value & 0xFF);
    buf[4] = (unsigned char)(((r.minute & 0x3F) << 2) | ((r.value >> 8) & 0x03));
    return 0;
}

int QueryStartDown(void)
{
    return 0;
}

int QueryStopDown(void)
{
    return 1;
}

int QueryPowerOff(void)
{
    return 0;
}

int QueryMeterUCNT(void)
{
    return 0;
}

int QueryMeterUSTR(unsigned char *buf, int nUID)
{
    (void)buf;
    (void)nUID;
    return 0;
}

/* Version 1 meters erase their readings; the comment and meter lines stay. */
int QueryMeterClearMemory(void)
{
    char line[LINE_MAX_LEN + 1];
    struct meter m;
    char *buf;
    const char *p;
    FILE *f;

    if (load_meter(&m, 0, NULL) != 0)
        return -2;
    if (m.version != 1)
        return -1;
    if ((buf = read_memory()) == NULL)
        return -2;
    if ((f = fopen(getenv("METERUSB_MEMORY"), "wb")) == NULL) {
        free(buf);
        return -2;
    }
    for (p = buf; *p != '\0'; ) {
        size_t len = take_line(p, line);

        if (is_comment(line) || is_meter_line(line))
            fwrite(p, 1, len, f);
        p += len;
    }
    fclose(f);
    free(buf);
    return 0;
}

int QueryDllVERSION(unsigned char *buf)
{
    size_t len = strlen(dll_version);

    if (buf != NULL)
        memcpy(buf, dll_version, len);
    return (int)len;
}
