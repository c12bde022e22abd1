#!/usr/bin/env bash
# A local POP3 server for tests and tries: Debian's dovecot on 127.0.0.1, serving one maildir as
# user "tester" with password "secret". Mails are files in MAILDIR/new.
#   tests/pop3-server.sh start PORT MAILDIR   prints the config file to stop it with
#   tests/pop3-server.sh stop CONFIG
set -e
case "$1" in
start)
	port=$2
	maildir=$(realpath -m "$3")
	run=$(mktemp -d /tmp/pop3-server.XXXXXX)
	mkdir -p "$maildir/new" "$maildir/cur" "$maildir/tmp"
	chown -R dovecot:dovecot "$maildir"
	chmod 755 "$run"
	echo 'tester:{PLAIN}secret' > "$run/passwd"
	cat > "$run/dovecot.conf" <<EOF
protocols = pop3
listen = 127.0.0.1
base_dir = $run/base
state_dir = $run/state
log_path = $run/dovecot.log
ssl = no
auth_failure_delay = 0
disable_plaintext_auth = no
mail_location = maildir:$maildir
first_valid_uid = 1
passdb {
  driver = passwd-file
  args = $run/passwd
}
userdb {
  driver = static
  args = uid=dovecot gid=dovecot home=$maildir
}
service pop3-login {
  inet_listener pop3 {
    port = $port
  }
}
EOF
	dovecot -c "$run/dovecot.conf"
	for i in $(seq 50); do
		(exec 3<>/dev/tcp/127.0.0.1/"$port") 2>/dev/null && break
		sleep 0.1
	done
	echo "$run/dovecot.conf"
	;;
stop)
	doveadm -c "$2" stop
	rm -rf "$(dirname "$2")"
	;;
*)
	echo "usage: $0 start PORT MAILDIR | stop CONFIG" >&2
	exit 2
	;;
esac
