/* Stands in for the KeyChainAccess native plugin: entries stored under (key, service) in memory,
 * for the life of the process. */
#include <stdlib.h>
#include <string.h>

struct entry {
	char *key;
	char *service;
	char *data;
	struct entry *next;
};

static struct entry *entries;

static char *copy(const char *text)
{
	size_t size = strlen(text) + 1;
	return memcpy(malloc(size), text, size);
}

static struct entry *find(const char *key, const char *service)
{
	struct entry *e;
	for (e = entries; e; e = e->next)
		if (!strcmp(e->key, key) && !strcmp(e->service, service))
			return e;
	return NULL;
}

static void store(const char *key, const char *service, const char *data)
{
	struct entry *e = find(key, service);
	if (!e) {
		e = malloc(sizeof *e);
		e->key = copy(key);
		e->service = copy(service);
		e->next = entries;
		entries = e;
	} else {
		free(e->data);
	}
	e->data = copy(data);
}

void InsertKey(const char *key, const char *service, const char *data)
{
	store(key, service, data);
}

void UpdateKey(const char *key, const char *service, const char *data)
{
	store(key, service, data);
}

/* The copy is freed by the caller's marshaller. */
char *GetKey(const char *key, const char *service)
{
	struct entry *e = find(key, service);
	return e ? copy(e->data) : NULL;
}
