/*
 * Stand-in for the native transfer library DL30_LCA_xfer.dll, which cannot be had here. It has
 * the functions DL30TransXfer calls, with the parameters it declares, and speaks a plain text
 * protocol of its own over TCP to the logger stand-in (stubs/logger.py):
 *   HELLO <type>                  -> DEV <type> <ver0> <ver1> <ver2> <status>
 *   LOGIN <hex id> <hex password> -> OK | NG
 *   PUT <name> <size>, then data  -> OK | ERR <code>
 *   BYE
 * Functions return 1 on success; on failure err_id is set as DL30XferErrEnum numbers it.
 */
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <unistd.h>

enum {
    IDS_TCP_ERR_HEAD_NG = 1,
    IDS_TCP_ERR_RCV = 6,
    IDS_TCP_ERR_SEND = 7,
    IDS_PASSWORD_ERR = 10,
    IDS_TCP_CONNECT_ERR = 12,
    IDS_NO_SUPPORT = 13
};

static int sock = -1;

static int send_all(const void *buf, size_t len)
{
    const char *p = buf;
    while (len > 0) {
        ssize_t n = send(sock, p, len, MSG_NOSIGNAL);
        if (n <= 0)
            return 0;
        p += n;
        len -= (size_t)n;
    }
    return 1;
}

/* Reads one answer line without its newline; 0 on a closed or silent connection. */
static int recv_line(char *line, size_t size)
{
    size_t len = 0;
    char c;
    while (sock >= 0 && recv(sock, &c, 1, 0) == 1) {
        if (c == '\n') {
            line[len] = '\0';
            return 1;
        }
        if (len + 1 < size)
            line[len++] = c;
    }
    return 0;
}

/* Sends a request line and reads the answer, setting err_id on failure. */
static int request(const char *req, const void *data, size_t size, char *answer, size_t answer_size, int *err_id)
{
    if (sock < 0 || !send_all(req, strlen(req)) || (size > 0 && !send_all(data, size))) {
        *err_id = IDS_TCP_ERR_SEND;
        return 0;
    }
    if (!recv_line(answer, answer_size)) {
        *err_id = IDS_TCP_ERR_RCV;
        return 0;
    }
    return 1;
}

static void hex(const unsigned char *src, size_t max, char *dst)
{
    size_t len = strnlen((const char *)src, max);
    for (size_t i = 0; i < len; i++)
        sprintf(dst + 2 * i, "%02x", src[i]);
    dst[2 * len] = '\0';
    if (len == 0)
        strcpy(dst, "-");
}

int ClientOpen(const char *host, int port, int is_message, int *err_id)
{
    struct addrinfo hints, *res, *ai;
    char service[16];
    struct timeval tv = { 10, 0 };

    memset(&hints, 0, sizeof hints);
    hints.ai_socktype = SOCK_STREAM;
    snprintf(service, sizeof service, "%d", port);
    if (sock >= 0)
        close(sock);
    sock = -1;
    if (getaddrinfo(host, service, &hints, &res) != 0) {
        *err_id = IDS_TCP_CONNECT_ERR;
        return 0;
    }
    for (ai = res; ai != NULL && sock < 0; ai = ai->ai_next) {
        sock = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
        if (sock >= 0 && connect(sock, ai->ai_addr, ai->ai_addrlen) != 0) {
            close(sock);
            sock = -1;
        }
    }
    freeaddrinfo(res);
    if (sock < 0) {
        *err_id = IDS_TCP_CONNECT_ERR;
        return 0;
    }
    setsockopt(sock, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv);
    return 1;
}

int Connect(const unsigned char *lin, const unsigned char *pwd, unsigned short *dev_id, unsigned short *ver,
            unsigned char *status, int is_message, int *err_id, int dl30_type)
{
    char req[32], answer[128];
    int type, v0, v1, v2, st;

    snprintf(req, sizeof req, "HELLO %d\n", dl30_type);
    if (!request(req, NULL, 0, answer, sizeof answer, err_id))
        return 0;
    if (sscanf(answer, "DEV %d %d %d %d %d", &type, &v0, &v1, &v2, &st) != 5) {
        *err_id = IDS_TCP_ERR_HEAD_NG;
        return 0;
    }
    if (type != dl30_type) {
        *err_id = IDS_NO_SUPPORT;
        return 0;
    }
    *dev_id = (unsigned short)type;
    ver[0] = (unsigned short)v0;
    ver[1] = (unsigned short)v1;
    ver[2] = (unsigned short)v2;
    *status = (unsigned char)st;
    return 1;
}

int Login(const unsigned char *lin, const unsigned char *pwd, int is_message, int *err_id)
{
    char id[130], pass[130], req[300], answer[128];

    hex(lin, 64, id);
    hex(pwd, 64, pass);
    snprintf(req, sizeof req, "LOGIN %s %s\n", id, pass);
    if (!request(req, NULL, 0, answer, sizeof answer, err_id))
        return 0;
    if (strcmp(answer, "OK") != 0) {
        *err_id = IDS_PASSWORD_ERR;
        return 0;
    }
    return 1;
}

int Put(int *err_id, int *error_code, const unsigned char *filename, const unsigned char *buf, unsigned int size,
        unsigned char *error_message, int is_message)
{
    char req[64], answer[128];

    snprintf(req, sizeof req, "PUT %.16s %u\n", (const char *)filename, size);
    if (!request(req, buf, size, answer, sizeof answer, err_id))
        return 0;
    if (strcmp(answer, "OK") != 0) {
        *error_code = strncmp(answer, "ERR ", 4) == 0 ? atoi(answer + 4) : 0;
        snprintf((char *)error_message, 128, "%s", answer);
        *err_id = IDS_TCP_ERR_HEAD_NG;
        return 0;
    }
    return 1;
}

int Close(void)
{
    if (sock < 0)
        return 0;
    send_all("BYE\n", 4);
    close(sock);
    sock = -1;
    return 1;
}
