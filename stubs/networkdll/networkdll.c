/*
 * Stand-in for the game's native network client library "networkdll" (the 32 entry points that
 * src/Network.cs declares), written from its callers. Built by `dotnet build` with cc into
 * libnetworkdll.so.
 *
 * Messages. NetMsg_getInstance returns the one shared message object; every NetMsg_* call works on
 * the instance it is given, which holds an outgoing buffer (NetMsg_createNewMessage, NetMsg_write*,
 * NetMsg_sendMsg) and a loaded incoming message (NetMsg_loadMsg, NetMsg_read*, NetMsg_releaseMsg).
 * Byte order: every value is big-endian (network order).
 *   int/uint: 4 bytes; short/ushort: 2 bytes; boolean: 1 byte (0 or 1);
 *   float: IEEE-754 single, 4 bytes; double: IEEE-754 double, 8 bytes;
 *   string: a 4-byte length, then that many bytes (no terminator).
 * NetMsg_beginStruct while writing reserves a 4-byte length; NetMsg_endStruct patches it with the
 * number of bytes written since (structs nest). While reading (a message is loaded and a write has
 * not started since), beginStruct reads that length and endStruct moves the read position to the
 * struct's end, skipping fields the reader did not read. A read past the end yields 0 / "".
 * NetMsg_getCurrentMsgSize: bytes in the message being written; NetMsg_getMsgSize: body size of the
 * loaded message (0 when none is loaded).
 *
 * Frames over TCP: a 4-byte big-endian body length, then the body. Frames are sent PLAIN:
 * CConnectionMgr_initCrypto's seed and connectToServer's needEncrypt are recorded, nothing is
 * encrypted. A background thread connects and reads frames into a locked queue; NetMsg_sendMsg writes
 * on the caller's thread (dropped while not connected).
 *
 * Callbacks (SetNetworkCallback) run only inside CConnectionMgr_updateNetMsg, on its caller's thread,
 * with (param, code, isReconnect); isReconnect is true for attempts started by reconnectToServer:
 *   code 1 "connected"       param "addr:port"
 *   code 2 connect failed    param the error text (for example "Connection refused")
 *   code 3 closed by peer    param "closed by peer" or the socket error text
 *   code 4 closed here       param "closed" (CConnectionMgr_closeConnection on an open or opening
 *                            connection; nothing is reported when nothing is connected)
 * connectToServer / reconnectToServer drop an earlier connection without a report, and with it any
 * unread frames; closeConnection drops unread frames too.
 */
#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_DEPTH 32
#define MAX_FRAME (16 * 1024 * 1024)
#define CONNECT_TIMEOUT_MS 10000

typedef void (*NetworkCallback)(const char *param, int32_t code, int32_t isReconnect);

typedef struct NetMsg
{
	unsigned char *wbuf; int32_t wlen, wcap;
	int32_t wstack[MAX_DEPTH]; int wdepth;
	unsigned char *rbuf; int32_t rlen, rpos;
	int32_t rstack[MAX_DEPTH]; int rdepth;
	int reading;
} NetMsg;

typedef struct Node
{
	struct Node *next;
	int32_t len, code, isReconnect;
	unsigned char *data;   /* frame body, or the event's param text */
} Node;

typedef struct Queue { Node *head, *tail; } Queue;

static NetMsg s_msg;
static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;
static Queue s_frames, s_events;
static NetworkCallback s_callback;
static pthread_t s_thread;
static int s_hasThread, s_fd = -1, s_stop;
static int s_state;   /* 0 idle, 1 connecting, 2 connected, 3 ended (failed or closed by peer) */
static char s_addr[256], s_seed[256];
static int32_t s_port, s_type, s_needEncrypt, s_hasAddr;

/* ---------- queues (callers hold s_lock) ---------- */

static void push(Queue *q, Node *n)
{
	n->next = NULL;
	if (q->tail) q->tail->next = n; else q->head = n;
	q->tail = n;
}

static Node *pop(Queue *q)
{
	Node *n = q->head;
	if (n) { q->head = n->next; if (!q->head) q->tail = NULL; }
	return n;
}

static void clear(Queue *q)
{
	Node *n;
	while ((n = pop(q))) { free(n->data); free(n); }
}

static void postEvent(int32_t code, const char *param, int32_t isReconnect)
{
	Node *n = calloc(1, sizeof(Node));
	n->code = code; n->isReconnect = isReconnect;
	n->data = (unsigned char *)strdup(param);
	pthread_mutex_lock(&s_lock);
	push(&s_events, n);
	pthread_mutex_unlock(&s_lock);
}

/* ---------- message buffer ---------- */

static void wbytes(NetMsg *m, const void *p, int32_t n)
{
	if (!m || n <= 0) return;
	if (m->wlen + n > m->wcap)
	{
		int32_t cap = m->wcap ? m->wcap : 256;
		while (cap < m->wlen + n) cap *= 2;
		m->wbuf = realloc(m->wbuf, cap); m->wcap = cap;
	}
	memcpy(m->wbuf + m->wlen, p, n); m->wlen += n;
	m->reading = 0;
}

static void putBE(unsigned char *b, uint64_t v, int size)
{
	for (int i = 0; i < size; i++) b[i] = (unsigned char)(v >> (8 * (size - 1 - i)));
}

static void wu(NetMsg *m, uint64_t v, int size)
{
	unsigned char b[8];
	putBE(b, v, size);
	wbytes(m, b, size);
}

static uint64_t ru(NetMsg *m, int size)
{
	uint64_t v = 0;
	if (!m || !m->rbuf || m->rpos + size > m->rlen) return 0;
	for (int i = 0; i < size; i++) v = (v << 8) | m->rbuf[m->rpos + i];
	m->rpos += size;
	return v;
}

EXPORT void *NetMsg_getInstance(void) { return &s_msg; }

EXPORT void NetMsg_createNewMessage(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	m->wlen = 0; m->wdepth = 0; m->reading = 0;
}

EXPORT void NetMsg_writeInt(void *p, int32_t v) { wu(p, (uint32_t)v, 4); }
EXPORT void NetMsg_writeUInt(void *p, uint32_t v) { wu(p, v, 4); }
EXPORT void NetMsg_writeShort(void *p, int16_t v) { wu(p, (uint16_t)v, 2); }
EXPORT void NetMsg_writeUShort(void *p, uint16_t v) { wu(p, v, 2); }
EXPORT void NetMsg_writeBoolean(void *p, int32_t v) { wu(p, v ? 1 : 0, 1); }

EXPORT void NetMsg_writeFloat(void *p, float v)
{
	uint32_t u; memcpy(&u, &v, 4); wu(p, u, 4);
}

EXPORT void NetMsg_writeDouble(void *p, double v)
{
	uint64_t u; memcpy(&u, &v, 8); wu(p, u, 8);
}

EXPORT void NetMsg_writeString(void *p, const char *buffer, int32_t sz)
{
	int32_t n = buffer ? (int32_t)strnlen(buffer, sz < 0 ? (size_t)-1 >> 1 : (size_t)sz) : 0;
	wu(p, (uint32_t)n, 4);
	wbytes(p, buffer, n);
}

EXPORT int32_t NetMsg_readInt(void *p) { return (int32_t)(uint32_t)ru(p, 4); }
EXPORT uint32_t NetMsg_readUInt(void *p) { return (uint32_t)ru(p, 4); }
EXPORT int32_t NetMsg_readShort(void *p) { return (int16_t)(uint16_t)ru(p, 2); }
EXPORT uint32_t NetMsg_readUShort(void *p) { return (uint16_t)ru(p, 2); }
EXPORT int32_t NetMsg_readBoolean(void *p) { return ru(p, 1) != 0; }

EXPORT double NetMsg_readFloat(void *p)
{
	uint32_t u = (uint32_t)ru(p, 4); float f; memcpy(&f, &u, 4); return f;
}

EXPORT double NetMsg_readDouble(void *p)
{
	uint64_t u = ru(p, 8); double d; memcpy(&d, &u, 8); return d;
}

EXPORT const char *NetMsg_readString(void *p, int32_t *sz)
{
	NetMsg *m = p;
	int32_t n = (int32_t)ru(m, 4);
	if (n < 0 || !m || m->rpos + n > m->rlen) { if (m && m->rbuf) m->rpos = m->rlen; *sz = 0; return ""; }
	const char *s = (const char *)m->rbuf + m->rpos;
	m->rpos += n; *sz = n;
	return s;
}

EXPORT void NetMsg_beginStruct(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	if (m->reading)
	{
		int32_t n = (int32_t)ru(m, 4), end = m->rpos + n;
		if (n < 0 || end > m->rlen) end = m->rlen;
		if (m->rdepth < MAX_DEPTH) m->rstack[m->rdepth++] = end;
	}
	else if (m->wdepth < MAX_DEPTH)
	{
		m->wstack[m->wdepth++] = m->wlen;
		wu(m, 0, 4);
	}
}

EXPORT void NetMsg_endStruct(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	if (m->reading)
	{
		if (m->rdepth > 0) m->rpos = m->rstack[--m->rdepth];
	}
	else if (m->wdepth > 0)
	{
		int32_t at = m->wstack[--m->wdepth];
		putBE(m->wbuf + at, (uint32_t)(m->wlen - at - 4), 4);
	}
}

EXPORT int32_t NetMsg_getCurrentMsgSize(void *p) { return p ? ((NetMsg *)p)->wlen : 0; }
EXPORT int32_t NetMsg_getMsgSize(void *p) { return p && ((NetMsg *)p)->rbuf ? ((NetMsg *)p)->rlen : 0; }

EXPORT void NetMsg_loadMsg(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	pthread_mutex_lock(&s_lock);
	Node *n = pop(&s_frames);
	pthread_mutex_unlock(&s_lock);
	free(m->rbuf);
	m->rbuf = n ? n->data : malloc(1);
	m->rlen = n ? n->len : 0;
	m->rpos = 0; m->rdepth = 0; m->reading = 1;
	free(n);
}

EXPORT void NetMsg_releaseMsg(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	free(m->rbuf); m->rbuf = NULL;
	m->rlen = m->rpos = 0; m->rdepth = 0; m->reading = 0;
}

static int sendAll(int fd, const unsigned char *b, int32_t n)
{
	while (n > 0)
	{
		ssize_t k = send(fd, b, n, MSG_NOSIGNAL);
		if (k < 0 && errno == EINTR) continue;
		if (k <= 0) return -1;
		b += k; n -= (int32_t)k;
	}
	return 0;
}

EXPORT void NetMsg_sendMsg(void *p)
{
	NetMsg *m = p;
	if (!m) return;
	pthread_mutex_lock(&s_lock);
	int fd = s_state == 2 ? s_fd : -1;
	pthread_mutex_unlock(&s_lock);
	if (fd < 0) return;
	unsigned char head[4];
	putBE(head, (uint32_t)m->wlen, 4);
	if (sendAll(fd, head, 4) == 0) sendAll(fd, m->wbuf, m->wlen);
}

/* ---------- connection ---------- */

static int recvAll(int fd, unsigned char *b, int32_t n)
{
	while (n > 0)
	{
		ssize_t k = recv(fd, b, n, 0);
		if (k < 0 && errno == EINTR) continue;
		if (k <= 0) return k == 0 ? 0 : -1;
		b += k; n -= (int32_t)k;
	}
	return 1;
}

static int stopped(void)
{
	pthread_mutex_lock(&s_lock);
	int s = s_stop;
	pthread_mutex_unlock(&s_lock);
	return s;
}

/* Connects one address without blocking past the stop flag or the timeout; returns 0 or an errno. */
static int connectOne(struct addrinfo *ai)
{
	int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
	if (fd < 0) return errno;
	pthread_mutex_lock(&s_lock);
	if (s_stop) { pthread_mutex_unlock(&s_lock); close(fd); return ECANCELED; }
	s_fd = fd;
	pthread_mutex_unlock(&s_lock);
	int fl = fcntl(fd, F_GETFL, 0);
	fcntl(fd, F_SETFL, fl | O_NONBLOCK);
	int err = 0;
	if (connect(fd, ai->ai_addr, ai->ai_addrlen) < 0)
	{
		err = errno;
		for (int waited = 0; err == EINPROGRESS; waited += 100)
		{
			struct pollfd pf = { fd, POLLOUT, 0 };
			if (stopped()) err = ECANCELED;
			else if (waited >= CONNECT_TIMEOUT_MS) err = ETIMEDOUT;
			else if (poll(&pf, 1, 100) > 0)
			{
				socklen_t len = sizeof(err);
				getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &len);
			}
		}
	}
	fcntl(fd, F_SETFL, fl);
	if (err)
	{
		pthread_mutex_lock(&s_lock);
		s_fd = -1;
		pthread_mutex_unlock(&s_lock);
		close(fd);
	}
	return err;
}

static void ended(void)
{
	pthread_mutex_lock(&s_lock);
	s_state = 3;
	pthread_mutex_unlock(&s_lock);
}

static void *netThread(void *arg)
{
	int32_t isReconnect = (int32_t)(intptr_t)arg;
	char port[16], text[300];
	struct addrinfo hints, *res = NULL, *ai;
	memset(&hints, 0, sizeof(hints));
	hints.ai_family = AF_UNSPEC; hints.ai_socktype = SOCK_STREAM;
	snprintf(port, sizeof(port), "%d", (int)s_port);
	int gai = getaddrinfo(s_addr, port, &hints, &res), err = ENOTCONN;
	if (gai != 0)
	{
		ended();
		if (!stopped()) postEvent(2, gai_strerror(gai), isReconnect);
		return NULL;
	}
	for (ai = res; ai; ai = ai->ai_next)
		if ((err = connectOne(ai)) == 0 || err == ECANCELED) break;
	freeaddrinfo(res);
	if (err)
	{
		ended();
		if (err != ECANCELED && !stopped()) postEvent(2, strerror(err), isReconnect);
		return NULL;
	}
	pthread_mutex_lock(&s_lock);
	int fd = s_fd;
	s_state = 2;
	pthread_mutex_unlock(&s_lock);
	snprintf(text, sizeof(text), "%s:%d", s_addr, (int)s_port);
	postEvent(1, text, isReconnect);
	for (;;)
	{
		unsigned char head[4];
		int r = recvAll(fd, head, 4), e = errno;
		uint32_t len = ((uint32_t)head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
		Node *n = NULL;
		if (r > 0 && len > MAX_FRAME) { r = -1; e = EMSGSIZE; }
		if (r > 0)
		{
			n = calloc(1, sizeof(Node));
			n->len = (int32_t)len; n->data = malloc(len ? len : 1);
			r = recvAll(fd, n->data, (int32_t)len); e = errno;
			if (r <= 0) { free(n->data); free(n); }
		}
		pthread_mutex_lock(&s_lock);
		if (r > 0) push(&s_frames, n);
		else s_state = 3;
		int stop = s_stop;
		pthread_mutex_unlock(&s_lock);
		if (r > 0) continue;
		if (!stop) postEvent(3, r == 0 ? "closed by peer" : strerror(e), isReconnect);
		return NULL;
	}
}

/* Stops the thread and closes the socket; returns 1 if a connection was open or opening. */
static int shutdownConnection(void)
{
	pthread_mutex_lock(&s_lock);
	int report = s_state == 1 || s_state == 2;
	s_stop = 1;
	if (s_fd >= 0) shutdown(s_fd, SHUT_RDWR);
	pthread_mutex_unlock(&s_lock);
	if (s_hasThread) pthread_join(s_thread, NULL);
	pthread_mutex_lock(&s_lock);
	if (s_fd >= 0) close(s_fd);
	s_fd = -1; s_hasThread = 0; s_state = 0; s_stop = 0;
	clear(&s_frames);
	pthread_mutex_unlock(&s_lock);
	return report;
}

static int32_t startConnection(int32_t isReconnect)
{
	shutdownConnection();
	s_state = 1;
	if (pthread_create(&s_thread, NULL, netThread, (void *)(intptr_t)isReconnect) != 0)
	{
		s_state = 0;
		postEvent(2, strerror(errno), isReconnect);
		return 0;
	}
	s_hasThread = 1;
	return 1;
}

EXPORT int32_t CConnectionMgr_connectToServer(const char *pAddr, int32_t port, int32_t needEncrypt, int32_t type)
{
	if (!pAddr) return 0;
	shutdownConnection();
	snprintf(s_addr, sizeof(s_addr), "%s", pAddr);
	s_port = port; s_needEncrypt = needEncrypt; s_type = type; s_hasAddr = 1;
	return startConnection(0);
}

EXPORT void CConnectionMgr_reconnectToServer(int32_t type)
{
	s_type = type;
	if (!s_hasAddr) { shutdownConnection(); postEvent(2, "no previous address", 1); return; }
	startConnection(1);
}

EXPORT void CConnectionMgr_closeConnection(void)
{
	if (shutdownConnection()) postEvent(4, "closed", 0);
}

EXPORT void CConnectionMgr_initCrypto(const char *seed)
{
	snprintf(s_seed, sizeof(s_seed), "%s", seed ? seed : "");
}

EXPORT int32_t CConnectionMgr_hasPendingMsg(void)
{
	pthread_mutex_lock(&s_lock);
	int has = s_frames.head != NULL;
	pthread_mutex_unlock(&s_lock);
	return has;
}

EXPORT int32_t SetNetworkCallback(NetworkCallback call)
{
	s_callback = call;
	return 1;
}

EXPORT void CConnectionMgr_updateNetMsg(double dt)
{
	(void)dt;   /* no timers: events are delivered as they come */
	pthread_mutex_lock(&s_lock);
	Node *n = s_events.head;
	s_events.head = s_events.tail = NULL;
	pthread_mutex_unlock(&s_lock);
	while (n)
	{
		Node *next = n->next;
		if (s_callback) s_callback((const char *)n->data, n->code, n->isReconnect);
		free(n->data); free(n);
		n = next;
	}
}
